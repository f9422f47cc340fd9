using System;
using System.Linq;
using System.Windows;
using DalbeLia.Model;
using System.ComponentModel;

/// <summary>
/// DalbeLia utilities
/// </summary>
namespace DalbeLia
{
    /// <summary>
    /// A static utility class
    /// </summary>
    public class UpdateUtils
    {

        /// <summary>
        /// Downloads the setup program from the web server to the temp folder and runs it, then terminates the current program to allow the setup program to run.
        /// </summary>
        public static void getUpdateFromServer(bool recommendedUpdate, bool requiresUpdate)
        {
            //set up the data service to call the web service
            IDataService dataService = DataService.ds;

            //if an update is available, show the notes and download the setup file to the temp folder
            if (!recommendedUpdate && !requiresUpdate)
                return;

            //call the web service to get the setup program
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                try
                {
                    e.Result = dataService.GetSetupProgramBytes();
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };


            worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Result is byte[])
                {
                    //write the setup program to the users storage space
                    byte[] bytes = (byte[])e.Result;
                    string setupExePath = System.IO.Path.Combine(Utils.TempFolderPath, @"DalbeLiaSetup.exe");


                    if (requiresUpdate)
                    {
                        WinPopupMessage.Show("An update is required.\nClick Ok to continue.", WinPopupButtons.OK, false);

                        if (bytes != null && bytes.Length > 0)
                        {
                            if (System.IO.File.Exists(setupExePath)) System.IO.File.Delete(setupExePath);
                            System.IO.File.WriteAllBytes(setupExePath, bytes);
                        }

                        //run the setup program
                        System.Diagnostics.Process.Start(setupExePath);

                        //close this program to allow the setup program to run
                        App.Current.Shutdown();
                    }
                    else
                    {
                        if (recommendedUpdate)
                        {
                            if (WinPopupMessage.Show("Updates are available.\nIt is strongly recommended that you install these updates.\nUpdate now?", WinPopupButtons.YesNo, false) == WinPopupResult.Yes)
                            {
                                if (bytes != null && bytes.Length > 0)
                                {
                                    if (System.IO.File.Exists(setupExePath)) System.IO.File.Delete(setupExePath);
                                    System.IO.File.WriteAllBytes(setupExePath, bytes);
                                }

                                //run the setup program
                                System.Diagnostics.Process.Start(setupExePath);

                                //close this program to allow the setup program to run
                                App.Current.Shutdown();
                            }
                        }
                    }
                }
                else if (e.Result is Exception && requiresUpdate)
                {
                    WinPopupMessage.Show("An update is required but could not be downloaded.\n" + ((Exception)e.Result).Message, WinPopupButtons.OK, false);
                }
            };

            worker.RunWorkerAsync(); //start the background task
        }
    }
}
