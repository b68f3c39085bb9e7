/*
 * Describes one sensor as a plain object: its serial numbers, measurement type, product, position,
 * observations and group tags. The capabilities facade fills only SerialNumber, SubSerialNumber
 * and GroupTags, copying them from a sensor entity reached through its deployment link; every
 * other member stays at its default unless a caller sets it. No property validates its input.
 */
using System.Collections.Generic;

namespace Telnotro.Cumulous.Persistence.Pocos
{
    public class SimpleSensor
    {
        #region Private Member Variables

        /// <summary>
        /// Id defaults to 0, and the capabilities facade never copies an id across, so sensors
        /// built there all report 0.
        /// </summary>
        private long _id;
        private string _serial_number;
        private string _sub_serial_number;
        private SimpleMeasurementType _measurement_type;
        private SimpleProduct _product;
        /// <summary>
        /// Both lists are untyped and start as null, so a caller must assign a list before adding
        /// items.
        /// </summary>
        private System.Collections.IList _observations;
        private SimplePosition _position;
        private System.Collections.IList _group_tags;

        #endregion

        #region Public Properties
        public virtual long Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public virtual string SerialNumber
        {
            get
            {
                return _serial_number;
            }
            set
            {
                _serial_number = value;
            }
        }

        public virtual string SubSerialNumber
        {
            get
            {
                return _sub_serial_number;
            }
            set
            {
                _sub_serial_number = value;
            }
        }

        public virtual SimpleMeasurementType MeasurementType
        {
            get
            {
                return _measurement_type;
            }
            set
            {
                _measurement_type = value;
            }
        }


        public virtual SimpleProduct Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
            }
        }

        public virtual System.Collections.IList Observations
        {
            get
            {
                return _observations;
            }
            set
            {
                _observations = value;
            }
        }
        public virtual SimplePosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }
        /// <summary>
        /// The capabilities facade fills this with SimpleGroupTag objects, one for each tag linked
        /// to the sensor's deployment entry, in the order the entity list returns them.
        /// </summary>
        public virtual System.Collections.IList GroupTags
        {
            get
            {
                return _group_tags;
            }
            set
            {
                _group_tags = value;
            }
        }

        #endregion  // Public Properties

    }
}
