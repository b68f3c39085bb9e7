using System;
using System.Windows.Forms;
using Telnotro.Core.GUI;
using Telnotro.Campfire;
using System.Diagnostics;
using Telnotro.Core;
using Telnotro.Campfire.Main.Encryption;
using Campfire;
using Setup_Wizard;
using Telnotro.Campfire.Properties;
using System.Reflection;

namespace Campfire
{
    static class Program
    {
        public static CatchAllExceptionHandler handler;
        
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // RunningInstance returns null when no other process of this name is found, so only
            // the first instance builds the UI; any later launch just brings that one forward and
            // exits.
            Process instance = RunningInstance();

            // Check for this very same application running, beside us.
            if (instance == null)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                handler = new CatchAllExceptionHandler();
                // The handler is hooked before any form runs so UI-thread exceptions go to it
                // instead of the default dialog.
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(handler.Application_ThreadException);

                try
                {
                    
                    //open the settings wizard to guide the user
                    //through the HOBOware registration process.

                    CampfireUserInformation info = CampfireUserInformation.Instance;  

                    // When no stored user information exists, the wizard runs first as its own
                    // message loop; the main form opens only if the wizard closed with OK.
                    if (!info.InfoAvailble)
                    {
                        Wizard_Form wizard = new Wizard_Form();
                        Application.Run(wizard);
                        
                        // Any other wizard result leaves Main without opening the main form, which
                        // ends the process.
                        if(wizard.DialogResult == DialogResult.OK)
                        {
                            info = null;
                            Application.Run(new CampfireForm());
                        }
                    }
                    else
                        Application.Run(new CampfireForm());

                }
                catch (Exception err)
                {
                    // This catch sees only exceptions that escape Application.Run, such as those
                    // thrown while creating the forms.
                    NotifyForm.ExceptionError("Fatal Error", "HOBOnode Viewer Utility has encountered a fatal error and will have to quit.", err);
                }
                
            }
            else
            {
                HandleRunningInstance(instance);
            }

        }


        public static Process RunningInstance()
        {
            // Matching is by process name, then by the other process's executable path, so a
            // different executable with the same file name is not counted.
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);

            // Loop through the running processes in with the same name 
            foreach (Process process in processes)
            {
                // Ignore the current process 
                if (process.Id != current.Id)
                {
                    // Make sure that the process is running from the exe file. 
                    if (Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == process.MainModule.FileName)
                    {
                        // Return the other process instance.  
                        return process;
                    }
                }
            }

            // No other instance was found, return null.  
            return null;
        }

        /// <summary>
        /// Brings the other instance's main window forward, then posts it a message so it can react
        /// to the second launch.
        /// </summary>
        public static void HandleRunningInstance(Process instance)
        {
            //Win32 calls
            Win32.ShowWindowAsync(instance.MainWindowHandle, Win32.SW_RESTORE);
            Win32.SetForegroundWindow(instance.MainWindowHandle);

            // The message number must match what the receiving window's handler expects; changing
            // it on one side alone silently stops the hand-off.
            Win32.PostMessage(instance.MainWindowHandle, Win32.MY_CUSTOM_WM, 0, 0u);
        }

    }




}
