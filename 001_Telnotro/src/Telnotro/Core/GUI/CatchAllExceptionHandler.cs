/*
 * Handles exceptions raised on the UI thread by showing an error dialog that lets the user quit or
 * continue. Exceptions whose Source is "System.Configuration" are passed over with no dialog. If
 * showing the dialog itself throws, a plain fatal-error message box is shown and the application
 * exits.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Telnotro.Core.GUI;


namespace Telnotro.Core.GUI
{
    class CatchAllExceptionHandler
    {
        public void Application_ThreadException(
            object sender, ThreadExceptionEventArgs e)
        {
            // mono doesn't like the config file, so we get a weird error when opening HOBOware for Mac
            // this ignores that error and works.
            if (!e.Exception.Source.ToString().Equals("System.Configuration"))
            {
                try
                {
                    DialogResult result = NotifyForm.ContinueError(Application.ProductName + " Internal Error",
                        "An internal error occurred within the " + Application.ProductName + " application. " +
                        "\"Quit\" the application or \"Ignore\" the error and try to continue. \r\n\r\n" +
                        "Continuing without restarting the application may risk further errors or, in some rare cases, " +
                        "data corruption.",
                        MessageBoxIcon.Error, e.Exception);

                    // Only a Yes result ends the application; any other result returns and leaves
                    // it running.
                    if (result == DialogResult.Yes)
                    {
                        Application.Exit();
                    }
                }
                catch
                {
                    try
                    {
                        MessageBox.Show("HOBOnode Viewer Utility has encountered a fatal error and has to quit.",
                            "Fatal Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // Inside finally so the application exits even if the fallback message box
                        // throws.
                        Application.Exit();
                    }
                }
            }
        }
    }
}
