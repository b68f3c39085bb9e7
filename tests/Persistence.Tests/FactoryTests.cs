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
            Assert.IsType<Telnotro.Cumulous.Persistence.Sql.SqlFactory>(PersistenceFactory.GetPersistenceFactory(0));
        }
    }
}
