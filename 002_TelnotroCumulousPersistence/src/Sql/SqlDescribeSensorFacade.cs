/*
 * Implements DescribeSensorFacade; DescribeSensor always returns null and touches no database.
 */
using Telnotro.Cumulous.Persistence.Interfaces;

namespace Telnotro.Cumulous.Persistence.Sql
{
	public class SqlDescribeSensorFacade : DescribeSensorFacade
	{
		public string DescribeSensor()
		{
			return null;
		}
	}
}
