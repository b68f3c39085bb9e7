/*
 * Declares one call that returns a sensor description as a plain string.
 */
namespace Telnotro.Cumulous.Persistence.Interfaces
{
	public interface DescribeSensorFacade
	{
		string DescribeSensor();
	}
}
