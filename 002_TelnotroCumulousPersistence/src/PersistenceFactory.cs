using Telnotro.Cumulous.Persistence.Interfaces;

namespace Telnotro.Cumulous.Persistence
{
    /// <summary>
    /// PersistenceFactory
    /// Abstract class concrete subclasses implement the interfaces
    /// for accessing our persistence/domain layer
    /// </summary>
    public abstract class PersistenceFactory
    {
        // NOTE: abstract assessors (methods) in here

        public abstract GetCapabilitiesFacade GetCapabilities();

        /// <summary>
        /// Each accessor returns a new facade from the chosen backend.
        /// </summary>
        public abstract GetObservationFacade GetObservation();

        public abstract DescribeSensorFacade DescribeSensor();

        public abstract InsertObservationFacade InsertObservation();

        // provide access to concrete factories

        public const int SQL = 1;
        public const int SOSWEBSERVICE = 2;


        /// <summary>
        /// Maps 1 to SQL and 2 to the web service; any other value, including 0 or negative, falls
        /// back to SQL rather than failing.
        /// </summary>
        public static PersistenceFactory GetPersistenceFactory(int whichFactory)
        {
            switch (whichFactory)
            {
                case SQL:
                    return new Telnotro.Cumulous.Persistence.Sql.SqlFactory();
                case SOSWEBSERVICE:
                    return new Telnotro.Cumulous.Persistence.SosWebservice.SosWebserviceFactory();
                default:
                    return new Telnotro.Cumulous.Persistence.Sql.SqlFactory();
            }
        }


    }
}
