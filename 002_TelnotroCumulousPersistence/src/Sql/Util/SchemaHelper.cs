/*
 * Prepares an SQLite database on first use. When the configured NHibernate dialect is the SQLite
 * one and the database holds no tables, it creates the mapped schema from the Configuration, adds
 * secondary indexes, then inserts lookup rows for modules, module types, products and measurement
 * types. The steps run in that order over the session's own connection, because the indexes and
 * inserts need the tables that SchemaExport makes. A failing step is rethrown as a plain
 * Exception. A database with at least one table, or any other dialect, is left untouched.
 */
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Tool.hbm2ddl;
using NHibernate.Linq;
using System;
using System.Data;

namespace Telnotro.Cumulous.Persistence.Sql.Util
{
	/// <summary>
	/// The class holds only a static method and keeps no state between calls, so the table check
	/// repeats on every call.
	/// </summary>
	public class SchemaHelper
	{
        /// <summary>
        /// Check the table existence. If the tables does not exists, create a database instance.
        /// </summary>
        /// <param name="config">NH configuration</param>
        /// <param name="session">NH session</param>
        public static void checkTableExistence(Configuration config, ISession session)
        {
            // Only an exact, case-sensitive match on the dialect text selects the SQLite path. Any
            // other value, including the same class name written with an assembly suffix, makes
            // the method return without doing anything.
            String dialect = config.GetProperty("dialect");
            if (dialect.Equals("NHibernate.Dialect.SQLiteDialect"))
            {
                // sqlite_master lists the tables in the database file. Only the row count is used,
                // so neither the names nor their order matter.
                IQuery query = session.CreateSQLQuery("SELECT name FROM sqlite_master WHERE type='table' ORDER BY name;");
                System.Collections.IList list = query.List();
                // Any table at all counts as an existing schema, so even an unrelated table skips
                // creation, indexes and seed rows. This early return is also what keeps the create
                // index and insert statements below from running a second time.
                if (list.Count > 0) return;


                // Reusing the session's connection keeps the DDL, index and insert statements on
                // one connection. With an in-memory SQLite database, a second connection would
                // open a separate, empty database.
                IDbConnection dbConnection = session.Connection;
                // SchemaExport takes its table definitions from the mappings registered in config,
                // so it creates tables only for entities that config knows about.
                SchemaExport schemaExport = new SchemaExport(config);//使用配置文件的默认配置 创建SchemaExport对象

                try
                {
                    // The arguments mean: no script echoed to standard output, execute the DDL,
                    // not drop-only, run on the given connection, and write the script nowhere.
                    // Because drop-only is false, the export drops and then creates the mapped
                    // tables.
                    schemaExport.Execute(false, true, false, (System.Data.Common.DbConnection)dbConnection, null);
                }
                catch (Exception e)
                {
                    // The cause is folded into the message through its ToString text rather than
                    // kept as InnerException, so callers get a plain Exception and lose the
                    // original type.
                    throw new Exception("Database Error: " + e);
                }

                // All index statements go out as one semicolon-separated command, which relies on
                // the SQLite provider running every statement in a multi-statement command. Table
                // and column names here must match those the mappings produce, and no index name
                // may already exist, or the command fails. The observation indexes pair
                // deployment_device_sensor_id with timestamp and value; most of the others cover
                // foreign keys, is_active flags and serial numbers.
                query = session.CreateSQLQuery(
"create index idx_observation_ddsid on observation (deployment_device_sensor_id); " +
"create index idx_observation_ddsid_time on observation (deployment_device_sensor_id, timestamp); " +
"create index idx_observation_ddsid_value on observation (deployment_device_sensor_id, value); " +
"create index idx_observation_ddsid_time_value on observation (deployment_device_sensor_id, timestamp, value); " +
"create index idx_deployments_desc on deployments (description); " +
"create index idx_deployments_expire on deployments (expire_at); " +
"create index idx_dm_deviceid on device_modules (device_id); " +
"create index idx_dm_moduleid on device_modules (module_id); " +
"create index idx_dm_deviceid_active on device_modules (device_id, is_active); " +
"create index idx_modules_active on modules (is_active); " +
"create index idx_modules_mtid on modules (module_type_id);" +
"create index idx_mt_active on module_types (is_active); " +
"create index idx_devices_product on devices (product_id); " +
"create index idx_devices_sn_active on devices (serial_number, is_active); " +
"create index idx_products_active on products (is_active); " +
"create index idx_sensor_product on sensors (product_id); " +
"create index idx_sn_active on sensors (serial_number, sub_serial_number, is_active); " +
"create index idx_dd_deployid on deployment_devices (deployment_id); " +
"create index idx_dd_deviceid on deployment_devices (device_id); " +
"create index idx_dd_deployid_active on deployment_devices (deployment_id, is_active); " +
"create index idx_dds_ddid on deployment_device_sensors (deployment_device_id); " +
"create index idx_dds_sensorid on deployment_device_sensors (sensor_id); " +
"create index idx_dds_ddid_active on deployment_device_sensors (deployment_device_id, is_active); " +
"create index idx_measurement_types_active on measurement_types (is_active); " +
"create index idx_positions_ddid on positions (deployment_device_id); " +
"create index idx_positions_ddsid on positions (deployment_device_sensor_id); " +
"create index idx_positions_xy on positions (x, y); " +
"create index idx_grouptags_ddsid on group_tags (deployment_device_sensor_id); " +
"create index idx_grouptags_name on group_tags (name); " 
            );

                // Nothing in this method opens a transaction. If this step fails, the tables from
                // SchemaExport remain, and the next call stops at the table check and never
                // retries the indexes or seed rows.
                try
                {
                    // ExecuteUpdate is used because none of these statements returns rows.
                    query.ExecuteUpdate();
                }
                catch (Exception e)
                {
                    throw new Exception("Database Error: " + e);
                }

                // Seed rows for the lookup tables, all with is_active set to 1.
                // strftime('%s','now') is SQLite's current Unix time in seconds, matching the UTC
                // second timestamps the domain classes carry in created_at and updated_at. The
                // modules row names module_type_id 1 but is written before any module_types row.
                // It relies on 'Communications', the first module_types row inserted here, taking
                // id 1 in the fresh table, and on no foreign key check rejecting the earlier
                // insert.
                query = session.CreateSQLQuery("insert into modules (module_type_id, module_code, module_description, is_active, created_at, updated_at)values (1,'Wireless Endpoint','Wireless Endpoint',1,strftime('%s','now'),strftime('%s','now'));insert into module_types (module_type, is_active, created_at, updated_at) values ('Communications',1,strftime('%s','now'), strftime('%s','now'));insert into module_types (module_type, is_active, created_at, updated_at) values ('Peripheral',1,strftime('%s','now'), strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Temp/RH','S-THA','Brightfield',1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('8-bit Temp','S-TMA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('12-bit Temp','S-TMB',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Rainfall','S-RGA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Rainfall','S-RGB',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Soil Moisture','S-SMA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Wind Speed & Direction','S-WCA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Barometric Pressure','S-BPA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Photosynthetically Active Radiation(PAR)','S-LIA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Silicon Pyranometer','S-LIB',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Leaf Wetness SmartSensor','S-LWA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Wind Speed','S-WSA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('12-BIT 4-20mA Input Adapter','S-CIA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('SMB Soil Moisture Smart Sensor','S-SMB',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('SMC Soil Moisture Smart Sensor','S-SMC',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Contact Closure Pulse Input Adapter','S-UCB',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Electronic Switch PIA','S-UCA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Temp/RH','S-THB',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Unknown','UNKNOWN',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Wind Speed & Direction','S-YCA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Wind Speed & Direction','S-YCB',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Wind Speed & Direction','S-YCC',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Pulse Relay','S-UCC',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Pulse Relay','S-UCD',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Barometric Pressure','S-BPB',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Wind Speed','S-WCC','Brightfield',1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('91-U30-CVIA','91-U30-CVIA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('TRMS Sensor','S-FS-TRMSA',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into products (product,product_code,manufacturer,is_active,created_at,updated_at) values ('Battery','BATTERY',NULL,1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Temperature','Temp',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('RH','RH',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Light Intensity','LI',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Current','Current',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Voltage','Voltage',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Battery','Batt',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Pressure','Pressure',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('CO2','CO2',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Dew Point','DewPt',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Wind Speed','Wind Speed',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Wind Direction','Wind Dir',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Gust Speed','Gust Speed',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Solar Radiation','Solar Rad',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Rain','Rain',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('PAR','PAR',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Water Content','Water Cont',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Wetness','Wetness',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Counts','Counts',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Water Column','WC',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Unknown','Unknown',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Vsolar - 6w','Vsolar - 6w',1,strftime('%s','now'),strftime('%s','now'));insert into measurement_types (measurement_type, measurement_type_short, is_active, created_at, updated_at) values ('Time','Time',1,strftime('%s','now'),strftime('%s','now'));");
                

                try
                {
                    // As with the index batch, every insert travels in one command and relies on
                    // the provider executing each statement.
                    query.ExecuteUpdate();
                }
                catch (Exception e)
                {
                    // A failure here leaves the tables and indexes in place with no seed rows, and
                    // the early return on the next call keeps them that way.
                    throw new Exception("Database Error: " + e);
                }
            }
        }
	}
}
