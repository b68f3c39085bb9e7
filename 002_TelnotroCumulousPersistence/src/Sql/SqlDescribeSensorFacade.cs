using NHibernate;
using NHibernate.Cfg;
using NHibernate.Cfg.XmlHbmBinding;
using NHibernate.Mapping;

using Telnotro.Cumulous.Persistence;
using Telnotro.Cumulous.Persistence.Interfaces;
using Telnotro.Cumulous.Persistence.Pocos;
using Telnotro.Cumulous.Persistence.Sql.Domain;
using Telnotro.Cumulous.Persistence.Sql.Util;

namespace Telnotro.Cumulous.Persistence.Sql
{
	/// <summary>
	/// Describes sensors.
	/// </summary>
	public class SqlDescribeSensorFacade : DescribeSensorFacade
	{
		public string DescribeSensor()
		{
			// Always returns null.
			return null;
		}
	}
}
