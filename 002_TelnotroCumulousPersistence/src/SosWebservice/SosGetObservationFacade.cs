/*
 * The SosWebservice implementation of GetObservationFacade, built by SosWebserviceFactory;
 * GetObservation ignores its request and returns null.
 */
using Telnotro.Cumulous.Persistence.Interfaces;
using Telnotro.Cumulous.Persistence.Pocos;



namespace Telnotro.Cumulous.Persistence.SosWebservice
{
    public class SosGetObservationFacade : GetObservationFacade
    {

        public GetObservationResponse GetObservation(GetObservationRequest req)
        {
            return null;
        }
    }
}
