/*
 * Checks that PersistenceFactory.GetPersistenceFactory maps its SQL and SOSWEBSERVICE numbers to
 * their factory types and maps 0 to the SQL factory. It also checks that DescribeSensor on both
 * factories, and the capability and observation facades of the SOS factory, return null.
 */
using Telnotro.Cumulous.Persistence;
using Xunit;

namespace Persistence.Tests
{
    public class FactoryTests
    {
        [Fact]
        public void EachNumberGivesItsFactory()
        {
            Assert.IsType<Telnotro.Cumulous.Persistence.Sql.SqlFactory>(PersistenceFactory.GetPersistenceFactory(PersistenceFactory.SQL));
            Assert.IsType<Telnotro.Cumulous.Persistence.SosWebservice.SosWebserviceFactory>(PersistenceFactory.GetPersistenceFactory(PersistenceFactory.SOSWEBSERVICE));
            // 0 also gives the SQL factory.
            Assert.IsType<Telnotro.Cumulous.Persistence.Sql.SqlFactory>(PersistenceFactory.GetPersistenceFactory(0));
        }

        [Fact]
        public void DescribeSensorAndTheSosFacadesGiveNull()
        {
            PersistenceFactory sos = PersistenceFactory.GetPersistenceFactory(PersistenceFactory.SOSWEBSERVICE);
            Assert.Null(PersistenceFactory.GetPersistenceFactory(PersistenceFactory.SQL).DescribeSensor().DescribeSensor());
            Assert.Null(sos.DescribeSensor().DescribeSensor());
            Assert.Null(sos.GetCapabilities().GetCapabilities());
            Assert.Null(sos.GetObservation().GetObservation(new Telnotro.Cumulous.Persistence.Pocos.GetObservationRequest()));
            // Nothing is returned here; the call only has to complete without throwing.
            sos.InsertObservation().InsertObservation(null);
        }
    }
}
