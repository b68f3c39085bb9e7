/*
 * Supplies the SosWebservice implementations of the four persistence facades through the
 * PersistenceFactory overrides.
 */
using Telnotro.Cumulous.Persistence.Interfaces;

    
namespace Telnotro.Cumulous.Persistence.SosWebservice
{
    public class SosWebserviceFactory : PersistenceFactory
    {

        /// <summary>
        /// Each method builds a fresh facade on every call, so nothing is cached or shared between
        /// the returned objects.
        /// </summary>
        public override GetObservationFacade GetObservation()
        {
            return new SosGetObservationFacade();

        }

        public override GetCapabilitiesFacade GetCapabilities()
        {

            return new SosGetCapabilitiesFacade();
        }

        public override DescribeSensorFacade DescribeSensor()
        {
            return new SosDescribeSensorFacade();
        }

        public override InsertObservationFacade InsertObservation()
        {
            return new SosInsertObservationFacade();
        }
    }
}
