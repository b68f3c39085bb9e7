/*
 * Pairs a time with a comparison operator for time-based filtering, in the form
 * GetObservationRequest.TimePeriod carries.
 */
namespace Telnotro.Cumulous.Persistence.Pocos
{
    public class TemporalFilter
    {
        /// <summary>
        /// Operator is an unchecked string. These constants are the expected values, and callers
        /// must compare against them by string value.
        /// </summary>
        public static readonly string BEFORE = "Before";
        public static readonly string AFTER = "After";
        public static readonly string DURING = "During";


        public virtual string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public virtual TimePeriod Time
        {
            get { return _time; }
            set { _time = value; }
        }
        
        private string _operator;
        private TimePeriod _time;
    }
}
