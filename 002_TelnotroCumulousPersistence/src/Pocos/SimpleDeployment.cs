/*
 * A plain data object for one deployment: a description, ActivateAt and ExpireAt as longs, and an
 * untyped Devices list. Each property reads and writes only its backing field, so nothing checks
 * the order of the two times or what Devices holds.
 */
using System.Collections;
namespace Telnotro.Cumulous.Persistence.Pocos
{
    public class SimpleDeployment
    {

        public SimpleDeployment()
        {
        }


        public virtual string Description
        {
            get { return _description; }
            set { _description = value; }
        }


        public virtual long ActivateAt
        {
            get { return _activate_at; }
            set { _activate_at = value; }
        }


        public virtual long ExpireAt
        {
            get { return _expire_at; }
            set { _expire_at = value; }
        }
      
        /// <summary>
        /// Devices stays null until set, because the constructor creates no list.
        /// </summary>
        public virtual IList Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }

        //--- NH: If I did not declare the variables, I will get an empty string on the proxy.
        private string _description;
        private long _activate_at;
        private long _expire_at;
        private IList _devices;
    }
}
