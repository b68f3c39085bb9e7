/*
 * Declares one call that maps a GetObservationRequest to a GetObservationResponse.
 */
using Telnotro.Cumulous.Persistence.Pocos;
namespace Telnotro.Cumulous.Persistence.Interfaces
{
	public interface GetObservationFacade
	{
		GetObservationResponse GetObservation(GetObservationRequest req);
	}
}
