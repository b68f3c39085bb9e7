/*
 * Answers an observation request from the database in two passes over one session. On first use it
 * builds a session factory shared by all instances and checks the tables, resetting the factory if
 * that fails. It then loads deployments by description and walks their devices, sensors and group
 * tags, keeping those the request lists allow, into a graph of simple objects. Finally, for each
 * kept sensor, it builds a query from the time period and the comparison filters aimed at that
 * sensor and attaches the matching observations ordered by time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using NHibernate;
using NHibernate.Cfg;

using Telnotro.Cumulous.Persistence;
using Telnotro.Cumulous.Persistence.Interfaces;
using Telnotro.Cumulous.Persistence.Pocos;
using Telnotro.Cumulous.Persistence.Sql.Domain;
using Telnotro.Cumulous.Persistence.Sql.Util;

namespace Telnotro.Cumulous.Persistence.Sql
{
	/// <summary>
	/// The factory and config fields are static, so all instances share one factory, built by the
	/// first call that finds it null.
	/// </summary>
	public class SqlGetObservationFacade : GetObservationFacade
	{
		// NH session factory for accessing the database
		protected static ISessionFactory factory;
		
		// NH configuration object
		protected static Configuration config;
		
		public GetObservationResponse GetObservation(GetObservationRequest req)
		{
			ISession session = null;
			GetObservationResponse resp = new GetObservationResponse();
			
			// The session opened here serves only the table check and is closed in the finally
			// below, before the request is handled.
			if (factory == null)
			{
				SessionFactoryHelper ssfh = new SessionFactoryHelper();
				config = ssfh.GetConfiguration();
				factory = ssfh.GetSessionFactory(config);
				try
				{
					session = factory.OpenSession();
					SchemaHelper.checkTableExistence(config, session);
				}
				catch (Exception ex)
				{
					// The next call builds the factory again and repeats the check.
					factory = null;
					throw ex;
				}
				finally
				{
					if (session != null && session.IsOpen)
					{
						session.Close();
					}
				}
			}
			
			IList deploymentList = new ArrayList();
			
			try
			{
				// This and every other exception thrown inside the try reaches the caller wrapped
				// by the catch at the end, with "Database Error:" in front.
				if (req.DeploymentDescriptions == null)
				{
					throw new Exception("A least one deployment name must be included in the request.");
				}
				
				// Only the Description of each requested deployment is used; its other fields play
				// no part in the lookup.
				IList deploymentDescriptions = new ArrayList();
				foreach (SimpleDeployment depl in req.DeploymentDescriptions)
				{
					deploymentDescriptions.Add(depl.Description);
				}
				
				/************************************
				 * BUILD THE SIMPLEDEPLOYMENT GRAPH *
				 ************************************/
				session = factory.OpenSession();
				ITransaction tx = session.BeginTransaction();
				// The list parameter expands into the IN clause; a description that matches no row
				// is simply missing from the result, with no error.
				IQuery q = session.CreateQuery("from Deployments as d where d.Description in (:deploymentDescriptions) ");
				q.SetParameterList("deploymentDescriptions", deploymentDescriptions);
				
				deploymentList = q.List();
				
				IList simpleDeployments = new ArrayList();

				for (int i = 0; i < deploymentList.Count; i++)
				{ 
					Deployments deploy = (Deployments) deploymentList[i];
					SimpleDeployment simp_deploy = new SimpleDeployment();
					simp_deploy.Description = deploy.Description;
					simp_deploy.ActivateAt = deploy.ActivateAt;
					simp_deploy.ExpireAt = deploy.ExpireAt;
					simp_deploy.Devices = new ArrayList();
					// Each filter list below works the same way: null keeps everything, a non-null
					// list keeps only members it contains.
					for (int j = 0; j < deploy.DeploymentDevices.Count; j++)
					{
						DeploymentDevices deplDevice = (DeploymentDevices) deploy.DeploymentDevices[j];
						Devices dev = deplDevice.DeviceId;
						if (req.DeviceSerialNumbers != null)
						{
							if (!req.DeviceSerialNumbers.Contains(dev.SerialNumber))
							{
								continue;
							}
						}
						SimpleDevice simp_dev = new SimpleDevice();
						simp_dev.SerialNumber = dev.SerialNumber;
						simp_dev.Sensors = new ArrayList();
						for (int k = 0; k < deplDevice.DeploymentDeviceSensors.Count; k++)
						{
							DeploymentDeviceSensors deplSensor = (DeploymentDeviceSensors) deplDevice.DeploymentDeviceSensors[k];
							Sensors sensor = deplSensor.SensorId;
							if (req.SensorSerialNumbers != null)
							{
								// The sensor key is serial and sub-serial joined by a hyphen, so
								// serial A12 with sub-serial 3 must appear in the list as A12-3.
								if (!req.SensorSerialNumbers.Contains(sensor.SerialNumber + "-" + sensor.SubSerialNumber))
								{
									continue;
								}
							}
							if (req.MeasurementTypes != null)
							{
								if (!req.MeasurementTypes.Contains(sensor.MeasurementTypeId.MeasurementType))
								{
									continue;
								}
							}
							SimpleSensor simp_sens = new SimpleSensor();
							// This is the deployment-device-sensor row Id, not the sensor's; the
							// observation query below binds it as deploymentDeviceSensorId.
							simp_sens.Id = deplSensor.Id;
							simp_sens.SerialNumber = sensor.SerialNumber;
							simp_sens.SubSerialNumber = sensor.SubSerialNumber;
							simp_sens.GroupTags = new ArrayList();
							// With no GroupTags in the request every tag is copied; otherwise only
							// tags whose Name the request lists.
							for (int l = 0; l < deplSensor.GroupTags.Count; l++)
							{
								GroupTags grpTag = (GroupTags) deplSensor.GroupTags[l];
								if (req.GroupTags != null)
								{
									if (!req.GroupTags.Contains(grpTag.Name))
									{
										continue;
									}
								}
								SimpleGroupTag simp_grpTag = new SimpleGroupTag();
								simp_grpTag.Name = grpTag.Name;
								simp_sens.GroupTags.Add(simp_grpTag);
							}
							// With tags in the request, a sensor none of whose tags matched is left out.
							if ((req.GroupTags != null) && (simp_sens.GroupTags.Count == 0))
							{
								//Have tags in the request, but they don't match this sensor
							}
							else
							{
								simp_dev.Sensors.Add(simp_sens);
							}
						}
						// The device is added even when every sensor was filtered out, so it can
						// arrive with an empty Sensors list; a deployment can likewise arrive with
						// no devices.
						simp_deploy.Devices.Add(simp_dev);
					}
					simpleDeployments.Add(simp_deploy);	
				}
				resp.Deployments = simpleDeployments;
				// The whole walk over the loaded collections happens before this commit, while the
				// session is open; the same session is reused for the observation queries.
				tx.Commit();
				session.Flush();
				
				
				/***********************************
				 * BUILD THE SIMPLEOBSERVATION LIST *
				 ***********************************/
				foreach (SimpleDeployment deployment in resp.Deployments)
				{
					foreach (SimpleDevice device in deployment.Devices)
					{
						foreach (SimpleSensor sensor in device.Sensors)
						{
							// Each sensor starts a fresh query text with its id condition; every
							// clause appended below starts with "and" and ends with a space so the
							// pieces join cleanly.
							string obsQuery = "where o.DeploymentDeviceSensorId = :deploymentDeviceSensorId ";
							// A TimePeriod whose Operator is null or matches none of the three
							// known operators adds no time condition.
							if (req.TimePeriod != null)
							{
								TemporalFilter tempFilter = req.TimePeriod;
								if (tempFilter.Operator != null)
								{
									if (tempFilter.Operator.Equals(TemporalFilter.DURING, StringComparison.OrdinalIgnoreCase))
									{
										if (req.TimePeriod.Time != null)
										{
											DateTime start = req.TimePeriod.Time.Start; 
											DateTime end = req.TimePeriod.Time.End;
											// DURING keeps both ends: a reading stamped exactly at
											// End passes here but fails the strict < used for
											// BEFORE.
											obsQuery += "and o.Timestamp >= " +
														DateTimeHelper.getUnixTime(req.TimePeriod.Time.Start) + " ";
											obsQuery += "and o.Timestamp <= " +
														DateTimeHelper.getUnixTime(req.TimePeriod.Time.End) + " ";
										}
										else
										{
											throw new Exception("A start time and an end time are required for a time period with a \"during\" operator.");
										}
									}
									else if (tempFilter.Operator.Equals(TemporalFilter.AFTER, StringComparison.OrdinalIgnoreCase))
									{
										if (req.TimePeriod.Time != null)
										{
											DateTime start = req.TimePeriod.Time.Start;
											// AFTER is strict, so a reading stamped exactly at
											// Start is excluded.
											obsQuery += "and o.Timestamp > " +
														DateTimeHelper.getUnixTime(req.TimePeriod.Time.Start) + " ";
										}
										else
										{
											throw new Exception("A start time is required for a time period with an \"after\" operator.");
										}
									}
									else if (tempFilter.Operator.Equals(TemporalFilter.BEFORE, StringComparison.OrdinalIgnoreCase))
									{
										if (req.TimePeriod.Time != null)
										{
											DateTime end = req.TimePeriod.Time.End;
											obsQuery += "and o.Timestamp < " +
														DateTimeHelper.getUnixTime(req.TimePeriod.Time.End) + " ";
										}
										else
										{
											throw new Exception("A end time is required for a time period with a \"before\" operator.");
										}
									}
								}
							}
							
							if (req.Filters != null)
							{
								// A filter applies only when its SensorSerialNumber equals this
								// sensor's serial-hyphen-subserial key, ignoring case; filters for
								// other sensors are skipped, and several matching filters all add
								// clauses, so they combine with AND.
								foreach (ComparisonFilter comp in req.Filters)
								{
									if ((comp.SensorSerialNumber != null) &&
									    (comp.SensorSerialNumber.Equals(sensor.SerialNumber + "-" + sensor.SubSerialNumber, StringComparison.OrdinalIgnoreCase)))
									{
										// A null or unrecognized Operator adds nothing; UseRaw
										// picks RawValue over Value in every branch.
										if ((comp.Operator != null))
										{
											if (comp.Operator.Equals(ComparisonFilter.EQUAL_TO, StringComparison.OrdinalIgnoreCase))
											{
												if (comp.UseRaw == true)
												{
													obsQuery += "and o.RawValue = " + comp.Value + " ";
												}
												else
												{
													obsQuery += "and o.Value = " + comp.Value + " ";
												}
											}
											else if (comp.Operator.Equals(ComparisonFilter.NOT_EQUAL_TO, StringComparison.OrdinalIgnoreCase))
											{
												if (comp.UseRaw == true)
												{
													obsQuery += "and o.RawValue != " + comp.Value + " ";	
												}
												else
												{
													obsQuery += "and o.Value != " + comp.Value + " ";	
												}
											}
											else if (comp.Operator.Equals(ComparisonFilter.LESS_THAN, StringComparison.OrdinalIgnoreCase))
											{
												if (comp.UseRaw == true)
												{
													obsQuery += "and o.RawValue < " + comp.Value + " ";	
												}
												else
												{
													obsQuery += "and o.Value < " + comp.Value + " ";	
												}
											}
											else if (comp.Operator.Equals(ComparisonFilter.GREATER_THAN, StringComparison.OrdinalIgnoreCase))
											{
												if (comp.UseRaw == true)
												{
													obsQuery += "and o.RawValue > " + comp.Value + " ";	
												}
												else
												{
													obsQuery += "and o.Value > " + comp.Value + " ";	
												}
											}
											else if (comp.Operator.Equals(ComparisonFilter.LESS_THAN_OR_EQUAL_TO, StringComparison.OrdinalIgnoreCase))
											{
												if (comp.UseRaw == true)
												{
													obsQuery += "and o.RawValue <= " + comp.Value + " ";	
												}
												else
												{
													obsQuery += "and o.Value <= " + comp.Value + " ";	
												}
											}
											else if (comp.Operator.Equals(ComparisonFilter.GREATER_THAN_OR_EQUAL_TO, StringComparison.OrdinalIgnoreCase))
											{
												if (comp.UseRaw == true)
												{
													obsQuery += "and o.RawValue >= " + comp.Value + " ";	
												}
												else
												{
													obsQuery += "and o.Value >= " + comp.Value + " ";	
												}
											}
											else if (comp.Operator.Equals(ComparisonFilter.NULL, StringComparison.OrdinalIgnoreCase))
											{
												// NULL ignores Value and tests only for a missing
												// value.
												if (comp.UseRaw == true)
												{
													obsQuery += "and o.RawValue is null ";		
												}
												else
												{
													obsQuery += "and o.Value is null ";
												}
											}										
											else if (comp.Operator.Equals(ComparisonFilter.BETWEEN, StringComparison.OrdinalIgnoreCase))
											{
												// The SQL between includes both ends.
												if (comp.UseRaw == true)
												{
													// ValueUpper is read only here; with Value 5 and
													// ValueUpper 10 a reading of 10 is kept.
													obsQuery += "and o.RawValue between " + comp.Value + " and " + comp.ValueUpper + " ";
												}
												else
												{
													obsQuery += "and o.Value between " + comp.Value + " and " + comp.ValueUpper + " ";
												}
											}
										}
									}
								}
							}
										
							IList obsList = new ArrayList();
							
							// Each sensor query runs in its own transaction on the same session.
							tx = session.BeginTransaction();

							// Results are sorted by Timestamp, ascending as no direction is given.
							q = session.CreateQuery("from Observation as o " + obsQuery + "order by o.Timestamp");
							q.SetParameter("deploymentDeviceSensorId", sensor.Id);
							obsList = q.List();
							// Any Observations list already on the sensor is replaced; only
							// timestamp, value, raw value and unit are copied.
							sensor.Observations = new ArrayList();
							foreach (Observation obs in obsList)
							{
								SimpleObservation newObs = new SimpleObservation();
								newObs.Timestamp = obs.Timestamp;
								newObs.Value = obs.Value;
								newObs.RawValue = obs.RawValue;
								newObs.UnitOfMeasurement = obs.UnitOfMeasurement;
								sensor.Observations.Add(newObs);
							}
							
							tx.Commit();
							session.Flush();
						}
					}
				}
				
			}
			catch (Exception e)
			{
				// The message carries "Database Error: " plus the full text of the caught
				// exception; the original is not attached as InnerException.
				throw new Exception("Database Error: " + e);
			}
			finally
			{
				// Closes the session whether the work succeeded or threw.
				if (session != null && session.IsOpen)
				{
					session.Close();
				}
			}

			return resp;
		}
	}
}
