/*
 * Describes one test against a sensor's value: a serial number, an operator name, a lower and an
 * upper decimal and a raw flag. The public constants give the operator names callers can use.
 * Operator is a free string, though, so nothing here rejects other text.
 */
namespace Telnotro.Cumulous.Persistence.Pocos
{
	public class ComparisonFilter
	{
		public static readonly string EQUAL_TO = "EqualTo";
		public static readonly string NOT_EQUAL_TO = "NotEqualTo"; 
		public static readonly string LESS_THAN = "LessThan";
		public static readonly string GREATER_THAN = "GreaterThan";
		public static readonly string LESS_THAN_OR_EQUAL_TO = "LessThanOrEqualTo";
		public static readonly string GREATER_THAN_OR_EQUAL_TO = "GreaterThanOrEqualTo";
		public static readonly string NULL = "Null";
		public static readonly string BETWEEN = "Between";

		private string _sensorSerialNumber;

		public virtual string SensorSerialNumber
		{
			get { return _sensorSerialNumber; }
			set { _sensorSerialNumber = value; }
		}

		private string _operator;

		public virtual string Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

		/// <summary>
		/// Value and ValueUpper both start at 0, and nothing here checks that Value is not above
		/// ValueUpper.
		/// </summary>
		private decimal _value;

		public virtual decimal Value
		{
			get { return _value; }
			set { _value = value; }
		}

		private decimal _valueUpper;

		public virtual decimal ValueUpper
		{
			get { return _valueUpper; }
			set { _valueUpper = value; }
		}

		private bool _useRaw;

		public virtual bool UseRaw
		{
			get { return _useRaw; }
			set { _useRaw = value; }
		}

		public ComparisonFilter() 
		{
			// This repeats the default for bool, so UseRaw is false unless a caller sets it.
			_useRaw = false;
		}
	}
}
