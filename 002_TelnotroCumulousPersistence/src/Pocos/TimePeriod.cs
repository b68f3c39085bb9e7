/*
 * Holds a start and an end instant as a pair. Neither value is checked against the other.
 */
namespace Telnotro.Cumulous.Persistence.Pocos
{
	public class TimePeriod
	{

		/// <summary>
		/// Unset DateTime fields stay at DateTime.MinValue, so an empty period starts and ends
		/// there.
		/// </summary>
		private System.DateTime start;

		public virtual System.DateTime Start
		{
			get { return start; }
			set { start = value; }
		}

		private System.DateTime end;

		public virtual System.DateTime End
		{
			get { return end; }
			set { end = value; }
		}
		
	}
}
