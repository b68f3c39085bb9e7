/*
 * Builds an NHibernate configuration for a SQLite database file kept beside the running assembly,
 * with mappings read from the Telnotro.Cumulous.Persistence assembly, and turns a configuration
 * into a session factory. It caches nothing, so each GetSessionFactory call builds a new factory;
 * SqlGetObservationFacade keeps its result in a static field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using NHibernate;
using NHibernate.Cfg;
using NHibernate.SqlCommand;
using NHibernate.Metadata;

namespace Telnotro.Cumulous.Persistence.Sql.Util
{
    public class SessionFactoryHelper
    {
        public Configuration GetConfiguration()
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            String connectionDriver = "";
            String connectionDialect = "";
            String connectionProvider = "";
            String queryStubstitutes = "";
            String releaseMode = "";

            // CodeBase is a file URI; its LocalPath is the assembly's file path on Windows and under Mono.
            String directory = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

            // For an assembly loaded from /app/bin the database path is /app/bin/campfire.db3.
            String connectionString = "Data Source=" + Path.Combine(directory, "campfire.db3") + ";Version=3;New=True;";

            connectionDriver = "NHibernate.Driver.SQLite20Driver";
            connectionDialect = "NHibernate.Dialect.SQLiteDialect";
            connectionProvider = "NHibernate.Connection.DriverConnectionProvider";
            // In HQL, true and false become 1 and 0, matching how SQLite stores booleans.
            queryStubstitutes = "true=1;false=0";
            // on_close keeps one database connection for a session's whole life, releasing it when
            // the session closes.
            releaseMode = "on_close";

            properties.Add("connection.driver_class", connectionDriver);
            properties.Add("dialect", connectionDialect);
            properties.Add("connection.provider", connectionProvider);
            properties.Add("query.substitutions", queryStubstitutes);
            properties.Add("connection.release_mode", releaseMode);
            properties.Add("connection.connection_string", connectionString);

            Configuration config = new Configuration();
            config.SetProperties(properties);
            // Loads the mapping resources embedded in that assembly, which must be loadable by
            // this name at runtime.
            config.AddAssembly("Telnotro.Cumulous.Persistence");

            return config;
        }

        public ISessionFactory GetSessionFactory(Configuration config)
        {
            ISessionFactory sessionFactory = config.BuildSessionFactory();

            return sessionFactory;
        }
    }
}
