/*
 * Stores an InsertObservationRequest in a relational schema through NHibernate, walking it from
 * the deployment down to its devices, sensors and their observations. A static session factory is
 * built and the schema is checked on first use. After that, each call opens one session, and every
 * lookup or write runs in its own short transaction. Most entities are first looked up by a
 * natural key with an HQL query and created with Merge only when absent. The persistent instance
 * that comes back is then passed down as the parent of the next level. Observations are always
 * inserted as new rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using NHibernate;
using NHibernate.Cfg;

using Telnotro.Cumulous.Persistence.Interfaces;
using Telnotro.Cumulous.Persistence.Pocos;
using Telnotro.Cumulous.Persistence.Sql.Domain;
using Telnotro.Cumulous.Persistence.Sql.Util;

namespace Telnotro.Cumulous.Persistence.Sql
{
    /// <summary>
    /// Implements InsertObservationFacade for SQL storage; it has no instance fields, so all
    /// instances share only the static factory and configuration below.
    /// </summary>
    public class SqlInsertObservationFacade: InsertObservationFacade
    {
        /// <summary>
        /// The session factory and configuration are static, so they are shared by every instance
        /// and built only once per process unless a request asks for a reset or the table check
        /// fails.
        /// </summary>
        protected static ISessionFactory factory = null;
        /// <summary>
        /// Holds the Configuration the factory was built from, because
        /// SchemaHelper.checkTableExistence needs that same configuration together with a session
        /// from the factory.
        /// </summary>
        protected static Configuration config = null;

        /// <summary>
        /// Builds or reuses the shared factory, then writes the request level by level. Errors
        /// while building or checking the factory are rethrown as they are, while errors in the
        /// write phase reach the caller wrapped in a plain Exception.
        /// </summary>
        public void InsertObservation(InsertObservationRequest req)
        {
            ISession session = null;

            // Because factory is static, a reset discards it for every later caller, not just this
            // request; the block below then rebuilds it and reruns the table check.
            if (req.ResetFactory)
            {
                factory = null;
            }

            if (factory == null)
            {
                // The configuration must exist before the factory, since the factory is built from
                // it and the table check reuses it.
                SessionFactoryHelper sfh = new SessionFactoryHelper();
                config = sfh.GetConfiguration();
                factory = sfh.GetSessionFactory(config);

                // MySQL accepts inserts into a missing table but then fails on commit,
                // so the tables are checked before the first use of the factory.
                try
                {
                    // This short-lived session is only for the table check and is closed in the
                    // finally block, so the same session variable can be reused for the work
                    // session below.
                    session = factory.OpenSession();

                    SchemaHelper.checkTableExistence(config, session);
                }
                catch (Exception e)
                {
                    // The next call builds the factory again and repeats the check.
                    factory = null;
                    throw e;
                }
                finally
                {
                    if (session != null && session.IsOpen)
                    {
                        session.Close();
                    }
                }
            }
            
            // Each step commits on its own, so a failure partway leaves the rows already committed
            // in place. A later retry finds those rows through the same lookups, except
            // observations, which are inserted again.
            try
            {
                // The work session is closed in the outer finally on every exit, including the
                // early return when the deployment has no devices.
                session = factory.OpenSession();

                // A null Deployment fails on the first SetParameter call, and that failure
                // surfaces through the catch below as a wrapped exception.
                SimpleDeployment deployment = req.Deployment;
                IList results = new System.Collections.ArrayList();
                IList deploymentIlist = new System.Collections.ArrayList();

                Deployments newDeployment = null;

                ITransaction transaction = session.BeginTransaction();
                // A deployment is identified by the pair of Description and ActivateAt; the same
                // description with a different ActivateAt counts as a different deployment.
                IQuery deploymentQuery = session.CreateQuery("from Deployments as d where d.Description = :description and d.ActivateAt = :activateAt");
                deploymentQuery.SetParameter("description", deployment.Description);
                deploymentQuery.SetParameter("activateAt", deployment.ActivateAt);
                results = deploymentQuery.List();
                transaction.Commit();
                session.Flush();

                // On a match the stored deployment is reused, and no other deployment's ExpireAt
                // is touched.
                if (results != null && results.Count > 0)
                {
                    newDeployment = (Deployments)results[0];
                }
                else 
                {
                    // With no match, every deployment whose ExpireAt is 0 is treated as still open
                    // and closed before the new one is inserted. Example: open deployment A has
                    // ExpireAt 0, and a request names an unknown deployment B. A gets ExpireAt and
                    // UpdatedAt set to DateTimeHelper.getUnixTime(), then B is created.
                    transaction = session.BeginTransaction();
                    deploymentQuery = session.CreateQuery("from Deployments as d where d.ExpireAt = 0 ");
                    deploymentIlist = deploymentQuery.List(); 
                    transaction.Commit();
                    session.Flush();

                    foreach (Deployments item in deploymentIlist)
                    {
                        item.ExpireAt = DateTimeHelper.getUnixTime();
                        item.UpdatedAt = DateTimeHelper.getUnixTime();

                        transaction = session.BeginTransaction();
                        // Each closed deployment is merged and committed in a transaction of its
                        // own, one per row found.
                        session.Merge(item);
                        transaction.Commit();
                        session.Flush();
                    }
                    
                    // Only Description, ActivateAt and the timestamps are set here; ExpireAt is
                    // left at whatever the Deployments type starts with.
                    newDeployment = new Deployments();
                    newDeployment.Description = deployment.Description;
                    newDeployment.ActivateAt = deployment.ActivateAt;
                    newDeployment.DeploymentDevices = new System.Collections.ArrayList();
                    newDeployment.CreatedAt = DateTimeHelper.getUnixTime();
                    newDeployment.UpdatedAt = DateTimeHelper.getUnixTime();

                    transaction = session.BeginTransaction();
                    // Merge returns the persistent instance carrying the generated Id. Reassigning
                    // it matters because later queries and new DeploymentDevices rows bind
                    // newDeployment as their parent.
                    newDeployment = session.Merge(newDeployment);
                    transaction.Commit();
                    session.Flush();
                }

                // With an empty device list, only the deployment step takes effect; a null Devices
                // list throws here instead and is wrapped by the catch.
                if (req.Deployment.Devices.Count == 0)
                {
                    return;
                }

                // For each device the order is product, device, device module, deployment link,
                // optional position, then sensors, because each step needs the persistent entity
                // from the one before as its parent.
                foreach (SimpleDevice device in req.Deployment.Devices)
                {
                    SimpleProduct product = device.Product;
                    IList products = new System.Collections.ArrayList();
                    Products newProduct = null;

                    transaction = session.BeginTransaction();
                    // Products are matched by name alone, so for an existing product the request's
                    // ProductCode and Manufacturer are not written back.
                    deploymentQuery = session.CreateQuery("from Products as p where p.Product = :productName");
                    deploymentQuery.SetParameter("productName", product.ProductName);
                    products = deploymentQuery.List();
                    transaction.Commit();
                    session.Flush();

                    if (products != null && products.Count > 0)
                    {
                        newProduct = (Products)products[0];
                    }
                    else
                    {
                        newProduct = new Products();
                        newProduct.Product = product.ProductName;
                        newProduct.ProductCode = product.ProductCode;
                        newProduct.Manufacturer = product.Manufacturer;
                        newProduct.IsActive = 1;
                        newProduct.CreatedAt = DateTimeHelper.getUnixTime();
                        newProduct.UpdatedAt = DateTimeHelper.getUnixTime();

                        transaction = session.BeginTransaction();
                        newProduct = session.Merge(newProduct);
                        transaction.Commit();
                        session.Flush();
                    }

                    IList devices = new System.Collections.ArrayList();
                    Devices newDevice = null;

                    transaction = session.BeginTransaction();
                    // Devices are matched by serial number. An existing device gets its battery
                    // percentage and UpdatedAt refreshed, but keeps its ProductId even if the
                    // request names a different product.
                    deploymentQuery = session.CreateQuery("from Devices as d where d.SerialNumber = :serialNumber ");
                    deploymentQuery.SetParameter("serialNumber", device.SerialNumber);
                    devices = deploymentQuery.List();
                    transaction.Commit();
                    session.Flush();

                    if (devices != null && devices.Count > 0)
                    {
                        newDevice = (Devices)devices[0];
                        newDevice.BatteryPercentage = device.BatteryPercentage;
                        newDevice.UpdatedAt = DateTimeHelper.getUnixTime();

                        transaction = session.BeginTransaction();
                        newDevice = session.Merge(newDevice);
                        transaction.Commit();
                        session.Flush();
                    }
                    else
                    {
                        newDevice = new Devices();
                        newDevice.SerialNumber = device.SerialNumber;
                        newDevice.BatteryPercentage = device.BatteryPercentage;
                        newDevice.ProductId = newProduct;
                        newDevice.DeploymentDevices = new System.Collections.ArrayList();
                        newDevice.IsActive = 1;
                        newDevice.CreatedAt = DateTimeHelper.getUnixTime();
                        newDevice.UpdatedAt = DateTimeHelper.getUnixTime();

                        transaction = session.BeginTransaction();
                        newDevice = session.Merge(newDevice);
                        transaction.Commit();
                        session.Flush();
                    }

                    IList modules = new System.Collections.ArrayList();
                    Modules newModule = null;

                    transaction = session.BeginTransaction();
                    deploymentQuery = session.CreateQuery("from Modules as m where m.ModuleDescription = :moduleDescription ");
                    // The module is looked up by a fixed description and never created in this
                    // method, so a Modules row with that description must already exist.
                    deploymentQuery.SetParameter("moduleDescription", "Wireless Endpoint");
                    modules = deploymentQuery.List();
                    transaction.Commit();
                    session.Flush();

                    // If no such module row exists, indexing the empty result throws, and the
                    // whole request fails through the catch below after the earlier steps have
                    // already committed.
                    newModule = (Modules)modules[0];

                    IList deviceModules = new System.Collections.ArrayList();
                    DeviceModules newDeviceModule = null;

                    transaction = session.BeginTransaction();
                    // A device module is keyed by the device and module entities. On a repeat
                    // request only SignalStrength and UpdatedAt change.
                    deploymentQuery = session.CreateQuery("from DeviceModules as dm where dm.DeviceId = :deviceId and dm.ModuleId = :moduleId ");
                    deploymentQuery.SetParameter("deviceId", newDevice);
                    deploymentQuery.SetParameter("moduleId", newModule);
                    deviceModules = deploymentQuery.List();
                    transaction.Commit();
                    session.Flush();

                    if (deviceModules != null && deviceModules.Count > 0)
                    {
                        newDeviceModule = (DeviceModules)deviceModules[0];
                        newDeviceModule.SignalStrength = device.SignalStrength;
                        newDeviceModule.UpdatedAt = DateTimeHelper.getUnixTime();

                        transaction = session.BeginTransaction();
                        newDeviceModule = session.Merge(newDeviceModule);
                        transaction.Commit();
                        session.Flush();
                    }
                    else
                    {
                        newDeviceModule = new DeviceModules();
                        newDeviceModule.DeviceId = newDevice;
                        newDeviceModule.ModuleId = newModule;
                        newDeviceModule.IsActive = 1;
                        newDeviceModule.SignalStrength = device.SignalStrength;
                        newDeviceModule.CreatedAt = DateTimeHelper.getUnixTime();
                        newDeviceModule.UpdatedAt = DateTimeHelper.getUnixTime();

                        transaction = session.BeginTransaction();
                        newDeviceModule = session.Merge(newDeviceModule);
                        transaction.Commit();
                        session.Flush();
                    }

                    IList deploymentDevices = new System.Collections.ArrayList();
                    DeploymentDevices newDeploymentDevice = null;

                    transaction = session.BeginTransaction();
                    // The link is keyed by deployment and device. The same serial number under a
                    // new deployment gets a new link, while its link to the older deployment stays
                    // as it was.
                    deploymentQuery = session.CreateQuery("from DeploymentDevices as dd where dd.DeploymentId = :deploymentId and dd.DeviceId = :deviceId ");
                    deploymentQuery.SetParameter("deploymentId", newDeployment);
                    deploymentQuery.SetParameter("deviceId", newDevice);
                    deploymentDevices = deploymentQuery.List();
                    transaction.Commit();
                    session.Flush();

                    if (deploymentDevices != null && deploymentDevices.Count > 0)
                    {
                        newDeploymentDevice = (DeploymentDevices)deploymentDevices[0];
                    }
                    else
                    {
                        newDeploymentDevice = new DeploymentDevices();
                        newDeploymentDevice.DeploymentId = newDeployment;
                        newDeploymentDevice.DeviceId = newDevice;
                        newDeploymentDevice.IsActive = 1;
                        newDeploymentDevice.DeploymentDeviceSensors = new System.Collections.ArrayList();
                        newDeploymentDevice.CreatedAt = DateTimeHelper.getUnixTime();
                        newDeploymentDevice.UpdatedAt = DateTimeHelper.getUnixTime();

                        transaction = session.BeginTransaction();
                        newDeploymentDevice = session.Merge(newDeploymentDevice);
                        transaction.Commit();
                        session.Flush();
                    }

                    // A device-level position is optional and is skipped when the request leaves
                    // Position null.
                    if (device.Position != null)
                    {
                        SimplePosition devicePosition = device.Position;
                        IList deviceGroupPositions = new System.Collections.ArrayList();
                        Positions newGroupPosition = null;

                        transaction = session.BeginTransaction();
                        // The position is keyed only by its deployment-device link. Once one
                        // exists, later requests with other X, Y, Z or Name values leave the
                        // stored position unchanged.
                        deploymentQuery = session.CreateQuery("from Positions as p where p.DeploymentDeviceId = :deploymentDeviceId ");
                        deploymentQuery.SetParameter("deploymentDeviceId", newDeploymentDevice);
                        deviceGroupPositions = deploymentQuery.List();
                        transaction.Commit();
                        session.Flush();

                        if (deviceGroupPositions != null && deviceGroupPositions.Count > 0)
                        {
                            newGroupPosition = (Positions)deviceGroupPositions[0];
                        }
                        else
                        {
                            newGroupPosition = new Positions();
                            newGroupPosition.DeploymentDeviceId = newDeploymentDevice;
                            // A device-level position sets DeploymentDeviceId and leaves
                            // DeploymentDeviceSensorId null; sensor-level positions below do the
                            // reverse.
                            newGroupPosition.DeploymentDeviceSensorId = null;
                            newGroupPosition.X = devicePosition.X;
                            newGroupPosition.Y = devicePosition.Y;
                            newGroupPosition.Z = devicePosition.Z;
                            newGroupPosition.Name = devicePosition.Name;
                            newGroupPosition.CreatedAt = DateTimeHelper.getUnixTime();
                            newGroupPosition.UpdatedAt = DateTimeHelper.getUnixTime();

                            transaction = session.BeginTransaction();
                            newGroupPosition = session.Merge(newGroupPosition);
                            transaction.Commit();
                            session.Flush();
                        }
                    }
                        // The sensor loop comes after the position block rather than inside it, so
                        // it runs for every device, with or without a position; a null Sensors
                        // list throws.
                        IList sensors = device.Sensors;

                        foreach (SimpleSensor sensor in sensors)
                        {
                            transaction = session.BeginTransaction();
                            // The device's product is no longer needed here, so newProduct is
                            // reused for the sensor's own product, found by name in the same way.
                            deploymentQuery = session.CreateQuery("from Products as p where p.Product = :productName");
                            deploymentQuery.SetParameter("productName", sensor.Product.ProductName);
                            products = deploymentQuery.List();
                            transaction.Commit();
                            session.Flush();

                            if (products != null && products.Count > 0)
                            {
                                newProduct = (Products)products[0];
                            }
                            else
                            {
                                newProduct = new Products();
                                newProduct.Product = sensor.Product.ProductName;
                                newProduct.ProductCode = sensor.Product.ProductCode;
                                newProduct.Manufacturer = sensor.Product.Manufacturer;
                                newProduct.IsActive = 1;
                                newProduct.CreatedAt = DateTimeHelper.getUnixTime();
                                newProduct.UpdatedAt = DateTimeHelper.getUnixTime();

                                transaction = session.BeginTransaction();
                                newProduct = session.Merge(newProduct);
                                transaction.Commit();
                                session.Flush();
                            }

                            SimpleMeasurementType measurementType = sensor.MeasurementType;

                            IList measurementTypes = new System.Collections.ArrayList();
                            MeasurementTypes newMeasurementType = null;

                            transaction = session.BeginTransaction();
                            // Measurement types are matched by their full name;
                            // MeasurementTypeShort is stored only when a new row is created.
                            deploymentQuery = session.CreateQuery("from MeasurementTypes as mt where mt.MeasurementType = :measurementType");
                            deploymentQuery.SetParameter("measurementType", measurementType.MeasurementType);
                            measurementTypes = deploymentQuery.List();
                            transaction.Commit();
                            session.Flush();

                            if (measurementTypes != null && measurementTypes.Count > 0)
                            {
                                newMeasurementType = (MeasurementTypes)measurementTypes[0];
                            }
                            else
                            {
                                newMeasurementType = new MeasurementTypes();
                                newMeasurementType.MeasurementType = measurementType.MeasurementType;
                                newMeasurementType.MeasurementTypeShort = measurementType.MeasurementTypeShort;
                                newMeasurementType.IsActive = 1;
                                newMeasurementType.CreatedAt = DateTimeHelper.getUnixTime();
                                newMeasurementType.UpdatedAt = DateTimeHelper.getUnixTime();

                                transaction = session.BeginTransaction();
                                newMeasurementType = session.Merge(newMeasurementType);
                                transaction.Commit();
                                session.Flush();
                            }

                            IList devicesSensors = new System.Collections.ArrayList();
                            Sensors newDevicesSensor = null;

                            transaction = session.BeginTransaction();
                            // Sensors are matched by the pair of SerialNumber and SubSerialNumber;
                            // an existing sensor keeps its stored product and measurement type.
                            deploymentQuery = session.CreateQuery("from Sensors as s where s.SerialNumber = :serialNumber and s.SubSerialNumber = :subSerialNumber ");
                            deploymentQuery.SetParameter("serialNumber", sensor.SerialNumber);
                            deploymentQuery.SetParameter("subSerialNumber", sensor.SubSerialNumber);
                            devicesSensors = deploymentQuery.List();
                            transaction.Commit();
                            session.Flush();

                            if (devicesSensors != null && devicesSensors.Count > 0)
                            {
                                newDevicesSensor = (Sensors)devicesSensors[0];
                            }
                            else
                            {
                                newDevicesSensor = new Sensors();
                                newDevicesSensor.SerialNumber = sensor.SerialNumber;
                                newDevicesSensor.SubSerialNumber = sensor.SubSerialNumber;
                                newDevicesSensor.ProductId = newProduct;
                                newDevicesSensor.MeasurementTypeId = newMeasurementType;
                                newDevicesSensor.IsActive = 1;
                                newDevicesSensor.DeploymentDeviceSensors = new System.Collections.ArrayList();
                                newDevicesSensor.CreatedAt = DateTimeHelper.getUnixTime();
                                newDevicesSensor.UpdatedAt = DateTimeHelper.getUnixTime();

                                transaction = session.BeginTransaction();
                                newDevicesSensor = session.Merge(newDevicesSensor);
                                transaction.Commit();
                                session.Flush();
                            }

                            IList deploymentDeviceSensors = new System.Collections.ArrayList();
                            DeploymentDeviceSensors newDeploymentDeviceSensor = null;
                            transaction = session.BeginTransaction();
                            // This link ties a sensor to one deployment-device. Its sensor-level
                            // position, group tag and observations all hang off it.
                            deploymentQuery = session.CreateQuery("from DeploymentDeviceSensors as dds where dds.DeploymentDeviceId = :deploymentDevice and dds.SensorId = :sensor ");
                            deploymentQuery.SetParameter("deploymentDevice", newDeploymentDevice);
                            deploymentQuery.SetParameter("sensor", newDevicesSensor);
                            deploymentDeviceSensors = deploymentQuery.List();
                            transaction.Commit();
                            session.Flush();

                            if (deploymentDeviceSensors != null && deploymentDeviceSensors.Count > 0)
                            {
                                newDeploymentDeviceSensor = (DeploymentDeviceSensors)deploymentDeviceSensors[0];
                            }
                            else
                            {
                                newDeploymentDeviceSensor = new DeploymentDeviceSensors();
                                newDeploymentDeviceSensor.DeploymentDeviceId = newDeploymentDevice;
                                newDeploymentDeviceSensor.SensorId = newDevicesSensor;
                                newDeploymentDeviceSensor.IsActive = 1;
                                newDeploymentDeviceSensor.Positions = new System.Collections.ArrayList();
                                newDeploymentDeviceSensor.CreatedAt = DateTimeHelper.getUnixTime();
                                newDeploymentDeviceSensor.UpdatedAt = DateTimeHelper.getUnixTime();

                                transaction = session.BeginTransaction();
                                newDeploymentDeviceSensor = session.Merge(newDeploymentDeviceSensor);
                                transaction.Commit();
                                session.Flush();
                            }

                            if (sensor.Position != null)
                            {
                                SimplePosition devicePosition = sensor.Position;

                                IList devicePositions = new System.Collections.ArrayList();
                                Positions newDevicePosition = null;

                                transaction = session.BeginTransaction();
                                // A sensor position is keyed by its deployment-device-sensor link
                                // and, as with device positions, is never updated once stored.
                                deploymentQuery = session.CreateQuery("from Positions as p where p.DeploymentDeviceSensorId = :deploymentDeviceSensorId ");
                                deploymentQuery.SetParameter("deploymentDeviceSensorId", newDeploymentDeviceSensor);
                                devicePositions = deploymentQuery.List();
                                transaction.Commit();
                                session.Flush();

                                if (devicePositions != null && devicePositions.Count > 0)
                                {
                                    newDevicePosition = (Positions)devicePositions[0];
                                }
                                else
                                {
                                    newDevicePosition = new Positions();
                                    newDevicePosition.DeploymentDeviceId = null;
                                    newDevicePosition.DeploymentDeviceSensorId = newDeploymentDeviceSensor;
                                    newDevicePosition.X = devicePosition.X;
                                    newDevicePosition.Y = devicePosition.Y;
                                    newDevicePosition.Z = devicePosition.Z;
                                    newDevicePosition.Name = devicePosition.Name;
                                    newDevicePosition.CreatedAt = DateTimeHelper.getUnixTime();
                                    newDevicePosition.UpdatedAt = DateTimeHelper.getUnixTime();

                                    transaction = session.BeginTransaction();
                                    newDevicePosition = session.Merge(newDevicePosition);
                                    transaction.Commit();
                                    session.Flush();
                                }
                            }

                            // Only the first group tag in the list is stored; any further tags are
                            // not read. A null or empty list stores no tag.
                            if (sensor.GroupTags != null && sensor.GroupTags.Count > 0)
                            {
                                SimpleGroupTag newGroup = (SimpleGroupTag)sensor.GroupTags[0];

                                IList groupTags = new System.Collections.ArrayList();
                                GroupTags newGroupTag = null;

                                transaction = session.BeginTransaction();
                                // Tags are keyed by link and name. A later request whose first tag
                                // has a different name adds a second tag row, and earlier tag rows
                                // are kept.
                                deploymentQuery = session.CreateQuery("from GroupTags as gt where gt.DeploymentDeviceSensorId = :deploymentDeviceSensorId and gt.Name = :name ");
                                deploymentQuery.SetParameter("deploymentDeviceSensorId", newDeploymentDeviceSensor);
                                deploymentQuery.SetParameter("name", newGroup.Name);
                                groupTags = deploymentQuery.List();
                                transaction.Commit();
                                session.Flush();

                                if (groupTags != null && groupTags.Count > 0)
                                {
                                    newGroupTag = (GroupTags)groupTags[0];
                                }
                                else
                                {
                                    newGroupTag = new GroupTags();
                                    newGroupTag.DeploymentDeviceSensorId = newDeploymentDeviceSensor;
                                    newGroupTag.Name = newGroup.Name;
                                    newGroupTag.CreatedAt = DateTimeHelper.getUnixTime();
                                    newGroupTag.UpdatedAt = DateTimeHelper.getUnixTime();

                                    transaction = session.BeginTransaction();
                                    newGroupTag = session.Merge(newGroupTag);
                                    transaction.Commit();
                                    session.Flush();
                                }
                            }

                            // Observations are not looked up first. Sending the same request twice
                            // stores each observation twice, and a null Observations list throws.
                            IList observations = sensor.Observations;

                            foreach (SimpleObservation observation in observations)
                            {
                                Observation newObservation = new Observation();
                                // Unlike the other rows, the observation stores the link's Id as a
                                // plain value rather than an entity reference. That Id comes from
                                // the Merge result or the lookup above.
                                newObservation.DeploymentDeviceSensorId = newDeploymentDeviceSensor.Id;
                                newObservation.Timestamp = observation.Timestamp;
                                newObservation.Value = observation.Value;
                                newObservation.RawValue = observation.RawValue;
                                newObservation.UnitOfMeasurement = observation.UnitOfMeasurement;
                                newObservation.CreatedAt = DateTimeHelper.getUnixTime();
                                newObservation.UpdatedAt = DateTimeHelper.getUnixTime();

                                transaction = session.BeginTransaction();
                                // Each observation is committed in its own transaction, so a
                                // sensor with 100 observations costs 100 separate commits.
                                newObservation = session.Merge(newObservation);
                                transaction.Commit();
                                session.Flush();
                            }
                        }
                }
            }
            catch (Exception e)
            {
                // The original exception is turned into text, including its type, message and
                // stack trace, and placed inside the new exception's message string.
                throw new Exception("Database Error: " + e);
            }
            finally
            {
                // The session may already be closed or never opened if the failure came early, so
                // it is closed only when it is still open.
                if (session != null && session.IsOpen)
                {
                    session.Close();
                }
            }
        }
    }
}
