using Telnotro.Cumulous.Persistence.Interfaces;

namespace Telnotro.Cumulous.Persistence.Sql
{
    /// <summary>
    /// SqlFactory
    /// Factory class subclasses PersistenceFactory
    /// holds all facades that implement the relational db functionality
    /// </summary>
    public class SqlFactory : PersistenceFactory
    {
        /// <summary>
        /// Each call returns a fresh facade; state shared between them lives only in static members
        /// such as the session factory.
        /// </summary>
        public override GetObservationFacade GetObservation()
        {
            return new SqlGetObservationFacade();
        }

        public override GetCapabilitiesFacade GetCapabilities()
        {
            return new SqlGetCapabilitiesFacade();
        }

        public override DescribeSensorFacade DescribeSensor()
        {
            return new SqlDescribeSensorFacade();
        }

        public override InsertObservationFacade InsertObservation()
        {
            return new SqlInsertObservationFacade();
        }
    }
}
