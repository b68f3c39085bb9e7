/*
 * Answers a capabilities request by reading every deployment from the database and copying it into
 * a tree of plain objects: deployments hold devices, devices hold sensors, and sensors hold group
 * tags. The NHibernate session factory and configuration are static, so they are built on the
 * first call, and that call also checks the schema before any query runs. Each call then opens its
 * own session and transaction, builds the response, commits and closes the session.
 */
using System;
using System.Collections;
using Telnotro.Cumulous.Persistence;
using Telnotro.Cumulous.Persistence.Sql.Domain;
using NHibernate;
using NHibernate.Cfg;
using Telnotro.Cumulous.Persistence.Interfaces;
using Telnotro.Cumulous.Persistence.Pocos;
using Telnotro.Cumulous.Persistence.Sql.Util;

namespace Telnotro.Cumulous.Persistence.Sql
{
    public class SqlGetCapabilitiesFacade : GetCapabilitiesFacade
    {
        /// <summary>
        /// Shared by all instances; null means either not yet built or a failed schema check, and
        /// either way the next call builds it again.
        /// </summary>
        protected static ISessionFactory factory = null;
        protected static NHibernate.Cfg.Configuration config = null;

        public GetCapabilitiesResponse GetCapabilities()
        {
            ISession session = null;
            GetCapabilitiesResponse response = new GetCapabilitiesResponse();
            if (factory == null)
            {
                SessionFactoryHelper factoryHelper = new SessionFactoryHelper();
                config = factoryHelper.GetConfiguration();
                factory = factoryHelper.GetSessionFactory(config);

                try
                {
                    session = factory.OpenSession();
                    // Runs on a short-lived session of its own, which the finally closes before
                    // the query session opens.
                    SchemaHelper.checkTableExistence(config, session);
                }
                catch (Exception e)
                {
                    // The next call builds the factory again and repeats the check. Rethrowing
                    // with throw e resets the stack trace to this line.
                    factory = null;
                    throw e;
                }
                finally
                {
                    if (session != null)
                    {
                        session.Close();
                        session = null;
                    }
                }
            }

            IList capabilities = new System.Collections.ArrayList();
        
            try
            {
                session = factory.OpenSession();
                ITransaction tx = session.BeginTransaction();

                // HQL over the Deployments entity with no where clause, so every deployment comes
                // back; an empty table gives a response with an empty Deployments list.
                IQuery query = session.CreateQuery("from Deployments as d ");

                capabilities = query.List();

                IList deploymentsArray = new System.Collections.ArrayList();
                // Four nested loops walk deployment, device link, sensor link and group tag in
                // list order, and every related collection is read while the session is still
                // open.
                for (int i = 0; i < capabilities.Count; i++)
                {
                    Deployments deployment = (Deployments)capabilities[i];
                    SimpleDeployment pocoDeployment = new SimpleDeployment();
                    pocoDeployment.Description = deployment.Description;
                    pocoDeployment.ActivateAt = deployment.ActivateAt;
                    pocoDeployment.ExpireAt = deployment.ExpireAt;
                    pocoDeployment.Devices = new ArrayList();

                    for (int j = 0; j < deployment.DeploymentDevices.Count; j++)
                    {
                        DeploymentDevices deploymentDevice = (DeploymentDevices)deployment.DeploymentDevices[j];
                        // Devices and sensors are reached through the link entities, so one device
                        // in two deployments appears as two separate SimpleDevice copies.
                        Devices device = deploymentDevice.DeviceId;

                        SimpleDevice pocoDevice = new SimpleDevice();
                        pocoDevice.SerialNumber = device.SerialNumber;
                        pocoDevice.Sensors = new ArrayList();

                        for (int k = 0; k < deploymentDevice.DeploymentDeviceSensors.Count; k++)
                        {
                            DeploymentDeviceSensors deploymentDeviceSensor = (DeploymentDeviceSensors)deploymentDevice.DeploymentDeviceSensors[k];
                            Sensors sensor = deploymentDeviceSensor.SensorId;

                            SimpleSensor pocoSensor = new SimpleSensor();
                            pocoSensor.SerialNumber = sensor.SerialNumber;
                            pocoSensor.SubSerialNumber = sensor.SubSerialNumber;
                            pocoSensor.GroupTags = new ArrayList();

                            for (int l = 0; l < deploymentDeviceSensor.GroupTags.Count; l++)
                            {
                                GroupTags groupTag = (GroupTags)deploymentDeviceSensor.GroupTags[l];
                                SimpleGroupTag pocoGroupTag = new SimpleGroupTag();
                                pocoGroupTag.Name = groupTag.Name;
                                pocoSensor.GroupTags.Add(pocoGroupTag);
                            }

                            pocoDevice.Sensors.Add(pocoSensor);
                        }
                        pocoDeployment.Devices.Add(pocoDevice);
                    }
                    deploymentsArray.Add(pocoDeployment);
                }
                response.Deployments = deploymentsArray;
                // Commit comes after the copying; the transaction only reads, so committing just
                // ends it.
                tx.Commit();

            }
            catch (Exception e)
            {
                // Any failure, including a bad cast or a null link, is rethrown as a plain
                // Exception whose message holds the original exception's text.
                throw new System.Exception("Database Error: " + e);
            }
            finally
            {
                if (session != null)
                {
                    session.Close();
                }
            }

            return response;
        }
    }
}
