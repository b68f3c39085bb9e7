/*
 * Declares one call that stores an InsertObservationRequest and returns nothing.
 */
using Telnotro.Cumulous.Persistence.Pocos;
namespace Telnotro.Cumulous.Persistence.Interfaces
{
	public interface InsertObservationFacade
	{
		void InsertObservation(InsertObservationRequest req);
	}
}
