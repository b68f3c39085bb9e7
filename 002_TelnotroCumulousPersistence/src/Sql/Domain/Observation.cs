/*
 * Represents one stored observation row and tracks edits, so the layer can tell whether an object
 * needs writing back. Each setter ORs a comparison into _isChanged, so the flag turns true on the
 * first real change and then stays true. MarkAsDeleted raises both flags. Equality and hashing
 * rest on Id alone.
 */
using System;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
    [Serializable]
    public class Observation
    {
        #region Constructors

        public Observation()
        {
            _id = default(long);
            _deployment_device_sensor_id = default(long);
            _timestamp = default(long);
            _value = "<none>";
            _raw_value = default(double);
            _unit_of_measurement = null;
            _created_at = default(long);
            _updated_at = default(long);
        }


        /// <summary>
        /// Fills every column at once, again writing the fields directly, so IsChanged and
        /// IsDeleted stay false whatever values are passed.
        /// </summary>
        public Observation(
            long id,
            long deployment_device_sensor_id,
            long timestamp,
            string value,
            double raw_value,
            string unit_of_measurement,
            long created_at,
            long updated_at)
        {
            _id = id;
            _deployment_device_sensor_id = deployment_device_sensor_id;
            _timestamp = timestamp;
            _value = value;
            _raw_value = raw_value;
            _unit_of_measurement = unit_of_measurement;
            _created_at = created_at;
            _updated_at = updated_at;
        }
        /// <summary>
        /// Constructor for required fields only
        /// </summary>
        public Observation(
            long id)
        {
            _id = id;
            _deployment_device_sensor_id = default(long);
            _timestamp = default(long);
            _value = "<none>";
            _raw_value = default(double);
            _unit_of_measurement = null;
            _created_at = default(long);
            _updated_at = default(long);
        }
        #endregion

        #region Private Member Variables


        private bool _isChanged;
        private bool _isDeleted;
        private long _id;
        private long _deployment_device_sensor_id;
        private long _timestamp;
        private string _value;
        private double _raw_value;
        private string _unit_of_measurement;
        private long _created_at;
        private long _updated_at;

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
                // Because of |=, the flag only goes from false to true: with Id 5, setting 5
                // leaves it false, setting 7 makes it true, and setting 5 again keeps it true.
                _isChanged |= (!_id.Equals(value));
                _id = value;
            }
        }

        public virtual long DeploymentDeviceSensorId
        {
            get
            {
                return _deployment_device_sensor_id;
            }
            set
            {
                _isChanged |= (!_deployment_device_sensor_id.Equals(value));
                _deployment_device_sensor_id = value;
            }
        }

        public virtual long Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _isChanged |= (!_timestamp.Equals(value));
                _timestamp = value;
            }
        }

        public virtual string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // String == compares content, so an equal string from another instance, or null
                // over null, is not a change.
                _isChanged |= (!(_value == value));
                _value = value;
            }
        }

        public virtual double RawValue
        {
            get
            {
                return _raw_value;
            }
            set
            {
                // Double == is used, so assigning NaN over a stored NaN still marks a change,
                // since NaN never equals itself.
                _isChanged |= (!(_raw_value == value));
                _raw_value = value;
            }
        }

        public virtual string UnitOfMeasurement
        {
            get
            {
                return _unit_of_measurement;
            }
            set
            {
                // Null is allowed; a string of 51 or more characters throws before the flag or
                // field is touched, so the old unit stays.
                if ((value != null) && (value.Length > 50))
                {
                    throw new System.ArgumentOutOfRangeException("Invalid value for UnitOfMeasurement", value, value.ToString());
                }
                _isChanged |= (!(_unit_of_measurement == value));
                _unit_of_measurement = value;
            }
        }

        public virtual long CreatedAt
        {
            get
            {
                return _created_at;
            }
            set
            {
                _isChanged |= (!_created_at.Equals(value));
                _created_at = value;
            }
        }

        public virtual long UpdatedAt
        {
            get
            {
                return _updated_at;
            }
            set
            {
                _isChanged |= (!_updated_at.Equals(value));
                _updated_at = value;
            }
        }


        // Additional Properties and Methods

        public virtual bool IsChanged
        {
            get
            {
                return _isChanged;
            }
        }
        public virtual bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
        }
        /// <summary>
        /// Only raises both flags in memory; no member here sets them back.
        /// </summary>
        public virtual void MarkAsDeleted()
        {
            _isDeleted = true;
            _isChanged = true;
        }


        #endregion  // Public Properties

        #region Equals & GetHashCode Methods

        /// <summary>
        /// Two Observations are equal when they carry the same stored Id; an unsaved one (Id 0)
        /// equals only itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            // The exact runtime types must match, so a subclass instance never equals a plain
            // Observation with the same Id.
            if ((obj == null) || (obj.GetType() != this.GetType()))
            {
                return false;
            }
            Observation castObj = (Observation)obj;

            // With Id 0 this is false, so only the reference check above makes an unsaved object
            // equal to itself.
            return (this.Id != 0) && (castObj.Id == this.Id);
        }
        /// <summary>
        /// The hash follows the Id, so observations equal by Id share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            // All unsaved objects of one type share a hash (type-name hash XOR the hash of 0),
            // which is allowed because unequal objects may collide.
            return (this.GetType().FullName).GetHashCode() ^ this.Id.GetHashCode();
        }
        #endregion

    }
}
