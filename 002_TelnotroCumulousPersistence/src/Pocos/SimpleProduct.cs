/*
 * Carries a product's name, code and manufacturer as plain strings, referenced from SimpleDevice
 * and SimpleSensor through their Product property.
 */
namespace Telnotro.Cumulous.Persistence.Pocos
{
    public class SimpleProduct
    {
        #region Private Member Variables

        /// <summary>
        /// All three fields start as null, and the setters accept any string, including null or
        /// empty, without checks.
        /// </summary>
        private string _product_name;
        private string _product_code;
        private string _manufacturer;
        #endregion

        #region Public Properties

        public virtual string ProductName
        {
            get
            {
                return _product_name;
            }
            set
            {
                _product_name = value;
            }
        }

        public virtual string ProductCode
        {
            get
            {
                return _product_code;
            }
            set
            {
                _product_code = value;
            }
        }

        public virtual string Manufacturer
        {
            get
            {
                return _manufacturer;
            }
            set
            {
                _manufacturer = value;
            }
        }

        #endregion  // Public Properties

    }
}
