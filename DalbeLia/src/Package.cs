/*
 * Moves contests between the app's data folder and portable zip packages. Saving zips a contest's
 * folder on a BackgroundWorker, either one contest through a save dialog or several into one
 * chosen folder; a shared counter under a lock tracks the outstanding zips so the busy state
 * clears and navigation happens once. Loading extracts a package into a unique temp folder, reads
 * Contest.json, writes the contest and its picture pairs to disk, and then swaps a fresh copy into
 * the DataService cache in the completion callback. Picture import reuses that extraction but
 * copies only picture pairs into the current contest, and each dialog starts in and updates
 * LastSaveFolderPath.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.IO.Compression;
using System.Windows;
using System.Windows.Documents;

using GalaSoft.MvvmLight.Messaging;
using DalbeLia.ViewModel;
using DalbeLia.Model;

namespace DalbeLia
{
    public class Package
    {
        /// <summary>
        /// Guards nSaving, which is changed from the completion handlers of several workers.
        /// </summary>
        static object objLockSaving = new Object();
        /// <summary>
        /// Number of zip jobs started by SaveMultipleContestsAsPackages that have not completed
        /// yet; it is incremented before each job starts and decremented when the job completes.
        /// </summary>
        static int nSaving = 0;
        /// <summary>
        /// Returns without a dialog if there is no current contest or its folder does not exist.
        /// The suggested name is the date number, a space and the name with colons removed; for
        /// example, date number 20 and name "A: B" give "20 A B.pcpPkg".
        /// </summary>
        public static void SaveCurrentContestAsPackage()
        {
            var ds = DataService.ds;
            var ct = ds.CurrentContest;
            if (ct == null) return;
            var cpath = Utils.ContestFolderPath(ct.ContestID);
            if (!Directory.Exists(cpath)) return;

            var dlg2 = new Microsoft.Win32.SaveFileDialog();
            dlg2.CheckFileExists = false;
            dlg2.CheckPathExists = true;
            dlg2.ValidateNames = false;
            dlg2.DefaultExt = ".pcpPkg";
            dlg2.AddExtension = true;
            dlg2.Filter = "Pcp Package|*.pcpPkg";
            dlg2.FileName = ct.ContestDateNumber.ToString() + " " + ct.ContestName.Replace(":", string.Empty) + ".pcpPkg";

            // The remembered folder is used only when it is non-empty and still exists.
            if (ds.GetAppData().LastSaveFolderPath.Length != 0 && Directory.Exists(ds.GetAppData().LastSaveFolderPath))
                dlg2.InitialDirectory = ds.GetAppData().LastSaveFolderPath;
            dlg2.FilterIndex = 1;
            Nullable<bool> result = dlg2.ShowDialog();
            if (result == true)
            {
                // The folder is remembered as soon as a file is chosen, even if the overwrite
                // prompt below is then cancelled.
                ds.GetAppData().LastSaveFolderPath = Path.GetDirectoryName(dlg2.FileName);

                // ZipFile.CreateFromDirectory throws if the target exists, so an existing file is
                // deleted only after the user confirms.
                if (File.Exists(dlg2.FileName))
                {
                    var pr = WinPopupMessage.Show("File already exists.  Overwrite?", WinPopupButtons.OkCancel, false);
                    if (pr != WinPopupResult.OK) return;
                    File.Delete(dlg2.FileName);
                }

                // No completion handler is attached, so no busy message is sent and any error
                // thrown in DoWork goes unreported here.
                var workerThread = new BackgroundWorker();
                workerThread.DoWork += delegate (object s, DoWorkEventArgs e)
                {
                    // The argument array holds the folder to zip at index 0 and the zip path at
                    // index 1.
                    var folderToZip = (string)((object[])e.Argument)[0];
                    var zipFilePath = (string)((object[])e.Argument)[1];
                    ZipFile.CreateFromDirectory(folderToZip, zipFilePath);
                };
                workerThread.RunWorkerAsync(new object[] { cpath, dlg2.FileName });
            }
        }
        /// <summary>
        /// Null or empty input returns at once, without a busy message or navigation. A cancelled
        /// folder dialog still goes through doneSavingMultipleContests, so the page is reset either
        /// way.
        /// </summary>
        public static void SaveMultipleContestsAsPackages(IEnumerable<Contest> ctsts)
        {
            if ((ctsts == null) || (ctsts.Count() == 0)) return;
            var ds = DataService.ds;

            var dlg = new WinOpenFolderDialog();

            dlg.Owner = Application.Current.MainWindow;
            if (ds.GetAppData().LastSaveFolderPath.Length != 0 && Directory.Exists(ds.GetAppData().LastSaveFolderPath))
                dlg.SelectedFolder = ds.GetAppData().LastSaveFolderPath;
            else
                dlg.SelectedFolder = @"C:\";


            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                // Busy is sent once before any job starts, and NotBusy is sent from
                // doneSavingMultipleContests.
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));

                ds.GetAppData().LastSaveFolderPath = dlg.SelectedFolder;
                foreach (var ct in ctsts)
                {
                    var cpath = Utils.ContestFolderPath(ct.ContestID);
                    // Names are built as in SaveCurrentContestAsPackage, but there is no overwrite
                    // prompt and each contest gets its own worker running at the same time.
                    string fName = Path.Combine(dlg.SelectedFolder, ct.ContestDateNumber.ToString() + " " + ct.ContestName.Replace(":", string.Empty)) + ".pcpPkg";
                    var workerThread = new BackgroundWorker();
                    workerThread.DoWork += delegate (object s, DoWorkEventArgs e)
                    {
                        var folderToZip = (string)((object[])e.Argument)[0];
                        var zipFilePath = (string)((object[])e.Argument)[1];
                        try
                        {
                            ZipFile.CreateFromDirectory(folderToZip, zipFilePath);
                        }
                        catch
                        {
                            if (File.Exists(zipFilePath))
                            {
                                File.Delete(zipFilePath);
                                Thread.Sleep(200);
                                ZipFile.CreateFromDirectory(folderToZip, zipFilePath);
                            }
                        }
                    };

                    // Each finished job lowers the count, and the job that brings it to zero
                    // triggers the final busy-off and navigation.
                    workerThread.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e)
                    {
                        lock (objLockSaving)
                        {
                            nSaving--;
                        }
                        if (nSaving <= 0)
                        {
                            doneSavingMultipleContests();
                        }
                    };

                    // The count is raised before the job starts, so it covers every job in flight.
                    lock (objLockSaving)
                    {
                        nSaving++;
                    }

                    workerThread.RunWorkerAsync(new object[] { cpath, fName });
                }
            }
            else
            {
                doneSavingMultipleContests();
            }
        }


        /// <summary>
        /// Accepts only a single path segment: null, empty, "." and ".." are rejected, and so is
        /// any name containing a character from GetInvalidFileNameChars, which includes the path
        /// separators. For example, "..\x" is rejected because of the backslash.
        /// </summary>
        private static bool IsPlainFolderName(string name)
        {
            return !String.IsNullOrEmpty(name) && name != "." && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Clears the busy state, opens ContestsView as the top-level page and sets its inner
        /// content to ContestInfoView.
        /// </summary>
        private static void doneSavingMultipleContests()
        {
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));

            var contestsView = Nav.goToPage("ContestsView", PageDepthEnum.TopLevel) as ContestsView;
            var m = contestsView.DataContext as ContestsViewModel;
            m.PageContent = Nav.goToPage("ContestInfoView", PageDepthEnum.SecondLevel);

        }

        /// <summary>
        /// Several files can be selected, and each is handled by its lower-cased extension, so
        /// ".PCPPKG" also matches. Files with other extensions are skipped. The catch only sees
        /// errors thrown while a load is being started, because LoadPackage does its work on a
        /// worker.
        /// </summary>
        public static void LoadPackageCombined()
        {
            var ds = DataService.ds;

            var dlg2 = new Microsoft.Win32.OpenFileDialog();
            dlg2.Multiselect = true;
            dlg2.CheckFileExists = true;
            dlg2.CheckPathExists = true;
            dlg2.ValidateNames = false;
            dlg2.DefaultExt = ".pcpPkg";
            dlg2.AddExtension = true;
            dlg2.Filter = "Pcp Package|*.pcpPkg;*.pcp";
            dlg2.FileName = string.Empty;

            if (ds.GetAppData().LastSaveFolderPath.Length != 0 && Directory.Exists(ds.GetAppData().LastSaveFolderPath))
            {
                // Same existence test as the outer condition, so it always passes.
                if (Directory.Exists(ds.GetAppData().LastSaveFolderPath))
                    dlg2.InitialDirectory = ds.GetAppData().LastSaveFolderPath;
            }

            dlg2.FilterIndex = 1;
            Nullable<bool> result = dlg2.ShowDialog();
            if (result == true)
            {
                // FileName is the first selected file, so its folder is remembered.
                ds.GetAppData().LastSaveFolderPath = Path.GetDirectoryName(dlg2.FileName);
                foreach (var fPath in dlg2.FileNames)
                {
                    try
                    {
                        switch (Path.GetExtension(fPath).ToLower())
                        {
                            case ".pcppkg":
                                LoadPackage(fPath);
                                break;
                            case ".pcp":
                                PackageV3.LoadPackageV3(fPath);
                                break;

                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Imports one package file in the background and replaces any cached contest with the same
        /// ID once the import finishes. Any exception in DoWork ends the import before the cache is
        /// touched.
        /// </summary>
        public static void LoadPackage(string fPath)
        {
            var dataService = DataService.ds;
            var workerThread = new BackgroundWorker();
            workerThread.DoWork += delegate (object s, DoWorkEventArgs e)
            {
                // create temp folder
                string tPath = Path.Combine(Utils.DataFolderPath, "PkgTemp_" + Guid.NewGuid().ToString());
                try
                {
                    if (Directory.Exists(tPath)) Directory.Delete(tPath, true);
                }
                catch
                {
                    Thread.Sleep(50);
                    if (Directory.Exists(tPath)) Directory.Delete(tPath, true);
                }

                ZipFile.ExtractToDirectory(fPath, tPath);


                Contest ct = Utils.DeserializeFile<Contest>(Path.Combine(tPath, "Contest.json"));
                // The ID is checked before anything is written, because it becomes a folder name
                // under the data folder.
                if (ct == null || !IsPlainFolderName(ct.ContestID))
                    throw new Exception("Can't read Contest Package");

                // Save contest data
                Contest.SaveContestToDisk(ct);

                //now we need to copy the pictures over
                var spics = Path.Combine(tPath, "Pictures");
                // Path.Combine with a single element returns that path unchanged.
                var dpics = Path.Combine(new string[] { Utils.ContestPicturesFolderPath(ct.ContestID) });
                if (!Directory.Exists(dpics)) Directory.CreateDirectory(dpics);
                if (Directory.Exists(spics))
                {
                    // Only .json files with a matching .jpg are copied. File.Copy does not
                    // overwrite, so existing destination files are deleted first, each delete
                    // tried twice with a 100 ms pause. Copy errors are swallowed, so if the json
                    // copy succeeds and the jpg copy fails, the json is kept on its own.
                    foreach (string fn in Directory.GetFiles(spics).Where((ff) => Path.GetExtension(ff) == ".json"))
                    {
                        string picFile = Path.Combine(spics, Path.GetFileNameWithoutExtension(fn) + ".jpg");
                        string jsonDest = Path.Combine(dpics, Path.GetFileNameWithoutExtension(fn) + ".json");
                        string picDest = Path.Combine(dpics, Path.GetFileNameWithoutExtension(fn) + ".jpg");

                        if (File.Exists(picFile))
                        {
                            if (File.Exists(jsonDest))
                            {
                                try
                                {
                                    File.Delete(jsonDest);
                                }
                                catch
                                {
                                    try
                                    {
                                        Thread.Sleep(100);
                                        File.Delete(jsonDest);
                                    }
                                    catch { }
                                }
                            }
                            if (File.Exists(picDest))
                            {
                                try
                                {
                                    File.Delete(picDest);
                                }
                                catch
                                {
                                    try
                                    {
                                        Thread.Sleep(100);
                                        File.Delete(picDest);
                                    }
                                    catch { }
                                }
                            }
                            try
                            {
                                File.Copy(fn, jsonDest);
                                File.Copy(picFile, picDest);
                            }
                            catch { }
                        }
                    }
                }

                // delete the temp folder
                Utils.DeleteFolderRecursively(tPath);

                // correct the order if not scored - it could be random
                if (!ct.IsScored) Contest.SetRandomDisplayOrder(ct);
                // The contest is written a second time so that the display order set for unscored
                // contests is saved.
                Contest.SaveContestToDisk(ct);

                // The ID passed back here is read by the completion handler on the UI side.
                e.Result = ct.ContestID;
            };

            workerThread.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e)
            {
                // Failures, including the "Can't read Contest Package" exception, and cancellation
                // end the import without any message, and the cache is left unchanged.
                if (e.Error != null || e.Cancelled) return;
                var conId = e.Result as string;
                if (String.IsNullOrEmpty(conId)) return;

                // CurrentContest is cleared, any cached contest with the same ID is removed, and a
                // fresh copy read from disk is added; ContestsChangedMessage then tells listeners
                // that the list changed.
                dataService.CurrentContest = null;
                var oldCt = dataService.GetContestsFromCache().Where((cc) => cc.ContestID == conId).FirstOrDefault();
                var ct = Contest.ReadContestFromDisk(conId);
                if (oldCt != null)
                    dataService.GetContestsFromCache().Remove(oldCt);
                dataService.GetContestsFromCache().Add(ct);

                Messenger.Default.Send<ContestsChangedMessage>(new ContestsChangedMessage());
            };

            workerThread.RunWorkerAsync();
        }
        /// <summary>
        /// Copies picture pairs from a package into the current contest, whatever contest the
        /// package's Contest.json describes. That file only has to deserialize.
        /// </summary>
        public static void LoadPicturesIntoCurrentContest()
        {
            var dataService = DataService.ds;

            // Without a current contest, no dialog is shown.
            if (dataService.CurrentContest == null) return;

            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.ValidateNames = false;
            dlg.DefaultExt = ".pcpPkg";
            dlg.AddExtension = true;
            dlg.Filter = "Pcp Package|*.pcpPkg";
            dlg.FileName = string.Empty;

            if (dataService.GetAppData().LastSaveFolderPath.Length != 0 && Directory.Exists(dataService.GetAppData().LastSaveFolderPath))
            {
                if (Directory.Exists(dataService.GetAppData().LastSaveFolderPath))
                    dlg.InitialDirectory = dataService.GetAppData().LastSaveFolderPath;
            }

            dlg.FilterIndex = 1;
            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                dataService.GetAppData().LastSaveFolderPath = Path.GetDirectoryName(dlg.FileName);
                var workerThread = new BackgroundWorker();
                workerThread.DoWork += delegate (object s, DoWorkEventArgs e)
                {
                    // create temp folder
                    string tPath = Path.Combine(Utils.DataFolderPath, "PkgTemp_" + Guid.NewGuid().ToString());
                    try
                    {
                        if (Directory.Exists(tPath)) Directory.Delete(tPath, true);
                    }
                    catch
                    {
                        Thread.Sleep(50);
                        if (Directory.Exists(tPath)) Directory.Delete(tPath, true);
                    }

                    // The extraction and temp-folder handling are the same as in LoadPackage.
                    ZipFile.ExtractToDirectory(dlg.FileName, tPath);

                    //now we need to copy the pictures over
                    var ct = Utils.DeserializeFile<Contest>(Path.Combine(tPath, "Contest.json"));
                    if (ct == null)
                        throw new Exception("Can't read Contest Package");

                    var spics = Path.Combine(tPath, "Pictures");
                    // The destination is the "Pictures" subfolder of the current contest's folder.
                    var dpics = Path.Combine(new string[] { Utils.ContestFolderPath(dataService.CurrentContest.ContestID), "Pictures" });
                    if (!Directory.Exists(dpics)) Directory.CreateDirectory(dpics);
                    // The pairing, delete-before-copy and retry rules are the same as in
                    // LoadPackage.
                    foreach (string fn in Directory.GetFiles(spics).Where((ff) => Path.GetExtension(ff) == ".json"))
                    {
                        string picFile = Path.Combine(spics, Path.GetFileNameWithoutExtension(fn) + ".jpg");
                        string jsonDest = Path.Combine(dpics, Path.GetFileNameWithoutExtension(fn) + ".json");
                        string picDest = Path.Combine(dpics, Path.GetFileNameWithoutExtension(fn) + ".jpg");

                        if (File.Exists(picFile))
                        {
                            if (File.Exists(jsonDest))
                            {
                                try
                                {
                                    File.Delete(jsonDest);
                                }
                                catch
                                {
                                    try
                                    {
                                        Thread.Sleep(100);
                                        File.Delete(jsonDest);
                                    }
                                    catch { }
                                }
                            }
                            if (File.Exists(picDest))
                            {
                                try
                                {
                                    File.Delete(picDest);
                                }
                                catch
                                {
                                    try
                                    {
                                        Thread.Sleep(100);
                                        File.Delete(picDest);
                                    }
                                    catch { }
                                }
                            }

                            try
                            {
                                File.Copy(fn, jsonDest);
                                File.Copy(picFile, picDest);
                            }
                            catch { }
                        }
                    }

                    // delete the temp folder
                    Utils.DeleteFolderRecursively(tPath);

                };

                // Runs whether or not the worker failed. The current contest is taken out of the
                // cache, read again from disk by its ID, added back and made current again, so
                // views pick up the new pictures.
                workerThread.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e)
                {
                    // reload current contest
                    var oldCt = dataService.CurrentContest;
                    dataService.CurrentContest = null;
                    dataService.GetContestsFromCache().Remove(oldCt);
                    oldCt = Contest.ReadContestFromDisk(oldCt.ContestID);
                    dataService.GetContestsFromCache().Add(oldCt);
                    dataService.CurrentContest = oldCt;
                };

                workerThread.RunWorkerAsync();


            }


        }

    }
}
