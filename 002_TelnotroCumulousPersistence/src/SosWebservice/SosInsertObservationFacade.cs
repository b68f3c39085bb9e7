/*
 * The SosWebservice implementation of InsertObservationFacade; InsertObservation returns without
 * reading or storing the request.
 */
using Telnotro.Cumulous.Persistence.Interfaces;
using Telnotro.Cumulous.Persistence.Pocos;

namespace Telnotro.Cumulous.Persistence.SosWebservice
{
    public class SosInsertObservationFacade : InsertObservationFacade
    {
        public void InsertObservation(InsertObservationRequest req)
        {
        }
    }
}
