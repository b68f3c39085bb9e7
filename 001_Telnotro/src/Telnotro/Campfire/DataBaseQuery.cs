/*
 * Reads logged sensor observations for one device from the SQL persistence layer and writes them
 * to a tab-delimited text file. The constructor works under the static lock. It sets up the shared
 * persistence factory and an insert request whose device list starts empty. PerformDatabaseQuery
 * builds a get request filtered by a fixed deployment description and one serial number, and keeps
 * the deployments it gets back. ExportDataToCSV walks those stored deployments, so
 * PerformDatabaseQuery must run first on the same instance; the export asks for its target path
 * through OpenHWFile.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Telnotro.Core;
using Telnotro.Campfire;
using Persistence = Telnotro.Cumulous.Persistence;

namespace Telnotro.Campfire
{
    public class DataBaseQuery
    {
        /// <summary>
        /// Static, so every instance shares one factory and each new DataBaseQuery replaces it;
        /// PerformDatabaseQuery reads it without taking the lock.
        /// </summary>
        private static Persistence.PersistenceFactory factory;
        private Persistence.Interfaces.InsertObservationFacade facade;
        private Persistence.Pocos.InsertObservationRequest req;
        private Persistence.Interfaces.GetObservationFacade observationFacade;
        private Persistence.Pocos.GetObservationRequest observationReq;
        private Persistence.Pocos.SimpleDeployment observationRequestDeployment;
        private Persistence.Pocos.GetObservationResponse observationRes;
        /// <summary>
        /// Stays null until PerformDatabaseQuery stores the response deployments here;
        /// ExportDataToCSV iterates it, so the query has to run before the export.
        /// </summary>
        private IList observationDeployments;
        /// <summary>
        /// Path chosen in OpenHWFile and read back by ExportDataToCSV to reopen the same file for
        /// writing.
        /// </summary>
        private string file_name;
        /// <summary>
        /// Public and static, so one object guards construction across all instances; callers can
        /// also reach it through Lock.
        /// </summary>
        public static object lock_obj = new Object();

        public DataBaseQuery()
        {
            // Holding the lock keeps concurrent constructions from interleaving their writes to
            // the shared static factory.
            lock (lock_obj)
            {
                //hardcoding the data type 
                //since the logger is always an telnotro logger
                factory = Persistence.PersistenceFactory.GetPersistenceFactory(Persistence.PersistenceFactory.SQL);
                facade = factory.InsertObservation();

                // create the deployment with devices
                req = new Persistence.Pocos.InsertObservationRequest();
                req.Deployment = new Persistence.Pocos.SimpleDeployment();
                req.Deployment.Description = "Deploy HOBONode Network";
                req.Deployment.ActivateAt = 1;
                req.Deployment.Devices = new ArrayList();
            }
        }

        /// <summary>
        /// These accessors hand out the current field references of the factory, facades, requests
        /// and response, so callers see whatever the last call stored.
        /// </summary>
        public object Lock { get { return lock_obj; } }
        public Persistence.PersistenceFactory _Factory { get { return factory; } }
        public Persistence.Interfaces.InsertObservationFacade _In_Facade { get { return facade; } }
        public Persistence.Pocos.InsertObservationRequest _In_Request { get { return req; } }
        public Persistence.Interfaces.GetObservationFacade _Get_Facade { get { return observationFacade; } }
        public Persistence.Pocos.GetObservationRequest _Get_Request { get { return observationReq; } }
        public Persistence.Pocos.SimpleDeployment _Deployment { get { return observationRequestDeployment; } }
        public Persistence.Pocos.GetObservationResponse _Get_Response { get { return observationRes; } }
        public IList _List_Deployments { get { return observationDeployments; } }

        /// <summary>
        /// Runs a blocking lookup on the calling thread with a wait cursor shown meanwhile; each
        /// call replaces the facade, request, deployment and response fields left by the previous
        /// one.
        /// </summary>
        public void PerformDatabaseQuery(string serial_Number)
        {
            string s = new string(serial_Number.ToString().ToCharArray ());

            if(s == null)
            {
                return;
            }
            // DoEvents lets pending window messages run so the wait cursor is drawn before the
            // query blocks.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();
                        
            // Uses the static factory, so at least one DataBaseQuery must have been constructed
            // before this runs.
            observationFacade = factory.GetObservation();

            // create the request
            observationReq = new Persistence.Pocos.GetObservationRequest();
            observationRequestDeployment = new Persistence.Pocos.SimpleDeployment();
            observationRequestDeployment.Description = "Deploy HOBONode Network";

            // The request filters by one deployment description, the same text the constructor
            // gives the insert request, and by one serial number.
            observationReq.DeploymentDescriptions = new ArrayList();
            observationReq.DeploymentDescriptions.Add(observationRequestDeployment);
            observationReq.DeviceSerialNumbers = new ArrayList();

            observationReq.DeviceSerialNumbers.Add(s);

            // perform the get
            observationRes = observationFacade.GetObservation(observationReq);
            // Kept for ExportDataToCSV; a later query overwrites it.
            observationDeployments = observationRes.Deployments;
            

            // Restores the normal cursor, and DoEvents again lets the change show at once.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Returns true only when the user confirms a path and an empty file is created there.
        /// Cancelling returns false, and any exception is shown in an error dialog and also returns
        /// false.
        /// </summary>
        private bool OpenHWFile(string serialNumber, string label)
        {
            // The time in the suggested name is UTC shifted by CampfireForm.TZOffset.
            DateTime now = DateTime.UtcNow + CampfireForm.TZOffset;
            try
            {
                SaveFileDialog SaveFileDialog1 = new SaveFileDialog();
                // Suggested name is the label, serial number and time (yyyy.MM.dd HH:mm:ss) joined
                // by spaces plus ".txt", passed through LGHelp.MakeNicePath and placed in the
                // application's startup folder.
                SaveFileDialog1.FileName = System.Windows.Forms.Application.StartupPath + @"\" + Telnotro.Core.LGHelp.MakeNicePath(label + " " + serialNumber + " " + now.ToString("yyyy.MM.dd HH:mm:ss") + ".txt");
                SaveFileDialog1.Filter = "Tab Del. Text File (*.txt)|*.txt|All Files (*.*)|*.*";
                SaveFileDialog1.DefaultExt = ".txt";
                if (SaveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Creating and closing the file here confirms the path can be written;
                    // ExportDataToCSV creates it again right after.
                    System.IO.StreamWriter SWR = new System.IO.StreamWriter(System.IO.File.Create(SaveFileDialog1.FileName), System.Text.Encoding.Default);
                    file_name = new string(SaveFileDialog1.FileName.ToCharArray());
                    SWR.Close();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Telnotro.Core.GUI.NotifyForm.ExceptionError("Data File Error", ex.Message, ex);
                return false;
            }
        }


        /// <summary>
        /// Writes one header row and then one row per observation across every deployment, device
        /// and sensor of the stored result, all into a single file. The unit in the header comes
        /// from the first observation only.
        /// </summary>
        public void ExportDataToCSV(string serialNumber, string label)
        {
            //----------------------------------------------
            // Create the file with the Logger's Name on it
            //----------------------------------------------

            string[] columns = new string[2];
            // Searched for in each value to find where its numeric part ends.
            char[] digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            int ndx = 0;
            int ndx2 = 0;

            // export the key columns
            columns[0] = "Date Time";

            // A null label is replaced so the suggested file name still has text in that position.
            if (label == null)
                label = "No Label";

            // The header and file are created lazily on the first observation, so an empty result
            // opens no dialog and makes no file.
            Boolean first = true;
            System.IO.StreamWriter WRI = null;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();

            foreach (Persistence.Pocos.SimpleDeployment dep in observationDeployments)
            {
                foreach (Persistence.Pocos.SimpleDevice dev in dep.Devices)
                {
                    foreach (Persistence.Pocos.SimpleSensor sen in dev.Sensors)
                    {
                        foreach (Persistence.Pocos.SimpleObservation obs in sen.Observations)
                        {
                            if (first)
                            {
                                columns[1] = obs.UnitOfMeasurement;
                                // The degree sign and superscript three get ASCII forms before
                                // writing with Encoding.Default, e.g. "°C" becomes "*C" and "m³"
                                // becomes "m^3".
                                columns[1] = columns[1].Replace("°", "*");
                                columns[1] = columns[1].Replace("³", "^3");
                                // Cancelling or failing the dialog ends the export before any row
                                // is written.
                                if (OpenHWFile(serialNumber, label) == false)
                                    return;
                                // File.Create truncates the empty file OpenHWFile left at
                                // file_name.
                                WRI = new System.IO.StreamWriter(System.IO.File.Create(file_name), System.Text.Encoding.Default);
                                WRI.WriteLine(LGHelp.StringArrayToTSV(columns));
                                first = false;

                            }
                            // calc things
                            DateTime newtime = DateTime.FromBinary(obs.Timestamp);
                            
                            // Short date in the current culture's format followed by 24-hour time,
                            // e.g. "13:05:09".
                            string localtime = newtime.ToString("d") + " " + newtime.ToString("HH:mm:ss");
                            columns[0] = localtime;
                            columns[1] = obs.Value;
                            // If the value has a '^', everything from the last '^' on is dropped,
                            // e.g. "1.2 ft^3" becomes "1.2 ft".
                            if (columns[1].Contains('^'))
                            {
                                ndx2 = columns[1].LastIndexOf('^');
                                columns[1] = columns[1].Remove(ndx2);
                            }
                            else
                            {
                                // Otherwise the value is cut after its last digit, e.g. "23.5 *C"
                                // becomes "23.5". With no digit at all ndx stays 0 and only the
                                // first character, if any, is kept.
                                for (int j = 0; j < 10; j++)
                                {
                                    ndx2 = columns[1].LastIndexOf(digits[j]);
                                    // Keeps the highest position of any digit found across the ten
                                    // searches.
                                    if (ndx2 > ndx)
                                    {
                                        ndx = ndx2;
                                    }
                                }
                                // Math.Min keeps the cut inside the string when the value is
                                // empty.
                                columns[1] = columns[1].Substring(0, Math.Min(ndx + 1, columns[1].Length));
                                // Reset so the next observation's search starts from zero again.
                                ndx = 0;
                            }
                           
                            if (WRI != null) 
                                WRI.WriteLine(LGHelp.StringArrayToTSV(columns));
                        }
                    }

                }
            }
            // WRI stays null when no observation was found, in which case no file was opened here.
            if (WRI != null)
                WRI.Close();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            System.Windows.Forms.Application.DoEvents();
        }
    }
}
