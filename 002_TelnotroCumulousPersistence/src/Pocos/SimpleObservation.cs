/*
 * A plain data object for one observation: a long Timestamp, the reading held twice (as text in
 * Value and as a double in RawValue), and its unit as text.
 */
namespace Telnotro.Cumulous.Persistence.Pocos
{
    public class SimpleObservation
    {
        public SimpleObservation()
        {
        }

        /// <summary>
        /// UTC unix timestamp in seconds.
        /// </summary>
        public virtual long Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }


        public virtual string Value
        {
            get { return _value; }
            set { _value = value; }
        }


        /// <summary>
        /// RawValue and Value are independent fields. Setting one never updates or checks the
        /// other, so the caller must keep them consistent.
        /// </summary>
        public virtual double RawValue
        {
            get { return _raw_value; }
            set { _raw_value = value; }
        }


        public virtual string UnitOfMeasurement
        {
            get { return _unit_of_measurement; }
            set { _unit_of_measurement = value; }
        }

        private long _timestamp;
        private string _value;
        private double _raw_value;
        private string _unit_of_measurement;
    }
}
