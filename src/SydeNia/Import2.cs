/*
 * Lets the user create or edit families from the selection by running an external desktop tool,
 * then brings back the IFC files it writes. Execute finds the tool's executable through a per-user
 * registry shell command, builds new-or-edit arguments, subscribes to Revit's Idling event and
 * starts a background thread. That thread watches a temp folder, launches the tool and waits for
 * it to exit, while watcher events queue each IFC file. On Revit's main thread the Idling handler
 * dequeues one file per call, calls Helper.CreateFamily and deletes the file; a lock shared by
 * both sides guards the queue.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;

namespace SydeNia
{
    /// <summary>
    /// Manual mode means Revit opens no transaction around Execute, so any model change must start
    /// its own.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class Import2 : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // These fields are read later by the Idling handler, which runs after Execute has
            // returned.
            uiapp = commandData.Application;
            app = uiapp.Application;
            uidoc = uiapp.ActiveUIDocument;
            doc = uiapp.ActiveUIDocument.Document;

            try
            {
                // Family documents are rejected before any folder, process or event subscription
                // is set up.
                if (doc.IsFamilyDocument == true)
                {
                    return Result.Failed;
                }
                // Creates the folder the watcher listens on; if it already exists nothing changes.
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "LorberiaImport", "Revit"));

                process = new Process();

                try
                {
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Classes\LorberiaAHU\shell\open\command\"))
                    {
                        if (key != null)
                        {
                            Object o = key.GetValue("");
                            if (o != null)
                            {
                                String s = o as string;

                                // Takes the text between the first pair of quotes, e.g.
                                // "C:\x\tool.exe" "%1" gives C:\x\tool.exe; a value with no quotes
                                // throws, the empty catch swallows it, and FileName stays empty.
                                String lorberiaIfcPath = s.Split('\"')[1];
                                process.StartInfo.FileName = lorberiaIfcPath;
                            }
                        }
                    }
                }
                catch
                {

                }

                // A missing registry entry or a stale path lands here, which offers the localized
                // download page.
                if (String.IsNullOrEmpty(process.StartInfo.FileName) || !File.Exists(process.StartInfo.FileName))
                {
                    string url = "";
                    string message1 = "";
                    string message2 = "";
                    if (App.Lang == LanguageType.Czech)
                    {
                        url = "http://www.vendor.example/ke-stazeni/programy?lang=cs-CZ";
                        message1 = Language.LangCZ[11];
                        message2 = Language.LangCZ[13];
                    }
                    else if (App.Lang == LanguageType.Russian)
                    {
                        url = "http://www.vendor.example/%D1%81%D0%BA%D0%B0%D1%87%D0%B0%D1%82%D1%8C/%D0%BF%D1%80%D0%BE%D0%B3%D1%80%D0%B0%D0%BC%D0%BC%D0%B0";
                        message1 = Language.LangRU[11];
                        message2 = Language.LangRU[13];
                    }
                    else if (App.Lang == LanguageType.German)
                    {
                        url = "http://www.vendor.example/download/programme?mid=1&sisu=tekst";
                        message1 = Language.LangDE[11];
                        message2 = Language.LangDE[13];
                    }
                    else
                    {
                        url = "http://www.vendor.example/en/download/programs";
                        message1 = Language.LangEN[11];
                        message2 = Language.LangEN[13];
                    }

                    // message1 carries a placeholder for the URL; whichever button is chosen, the
                    // command ends as Failed.
                    if (MessageBox.Show(String.Format(message1, url), message2, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes, MessageBoxOptions.DefaultDesktopOnly) == MessageBoxResult.Yes)
                    {
                        Process.Start(url);
                        return Result.Failed;
                    }
                    return Result.Failed;
                }

                process.StartInfo.WorkingDirectory = Path.Combine(Path.GetTempPath(), "LorberiaImport", "Revit");

                // Only FamilyInstance elements count; other selected elements are dropped.
                List<FamilyInstance> selectedArma = (from a in uidoc.Selection.GetElementIds()
                                                     select doc.GetElement(a) into b
                                                     where b is FamilyInstance
                                                     select b as FamilyInstance).ToList();
                if (selectedArma.Count == 0)
                {
                    // The literal ends in two backslashes and a quote, so the tool's argument
                    // parser reads one trailing backslash instead of an escaped quote.
                    process.StartInfo.Arguments = "\"-revit:new\" \"-outputpath:" + (Path.Combine(Path.GetTempPath(), "LorberiaImport", "Revit")) + "\\\\\"";
                }
                else
                {
                    // Only the first selected instance is used; its type must carry both
                    // parameters, otherwise the command fails.
                    Parameter parMtype = selectedArma.FirstOrDefault().Symbol.LookupParameter("LorberiaFileName");
                    Parameter parMcode = selectedArma.FirstOrDefault().Symbol.LookupParameter("LorberiaCode");

                    if (parMtype != null && parMcode != null)
                    {
                        // Both values are escaped so quotes or trailing backslashes in them cannot
                        // split or merge arguments.
                        process.StartInfo.Arguments = "\"-revit:edit\" \"-outputpath:" + (Path.Combine(Path.GetTempPath(), "LorberiaImport", "Revit")) + "\\\\\" \"" + EscapeArgument(parMcode.AsString()) + "\" \"" + EscapeArgument(parMtype.AsString()) + "\"";
                    }
                    else
                    {
                        return Result.Failed;
                    }
                }

                process.EnableRaisingEvents = true;

                // Family creation is deferred to Idling because the API may only be called on
                // Revit's main thread, not from the watcher thread.
                uiapp.Idling += Uiapp_Idling;

                // Running the tool on a separate thread lets Execute return while the tool stays
                // open.
                Thread t = new Thread(WatchToolOutput);
                t.Start();
            }
            catch (Exception ex1)
            {
                message = ex1.Message;
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Taken by both the watcher callback and the Idling handler, so the duplicate check and
        /// enqueue cannot interleave with a dequeue and re-enqueue.
        /// </summary>
        readonly object balanceLock = new object();
        /// <summary>
        /// IFC files written by the tool that are waiting to be imported.
        /// </summary>
        ConcurrentQueue<FileInfo> queue = new ConcurrentQueue<FileInfo>();
        private static Autodesk.Revit.ApplicationServices.Application app;
        private static UIDocument uidoc;
        private static Autodesk.Revit.DB.Document doc;

        /// <summary>
        /// Applies Windows command-line escaping: a"b becomes a\"b, a\"b becomes a\\\"b, and a
        /// trailing backslash is doubled, so c:\d\ becomes c:\d\\.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (String.IsNullOrEmpty(value))
                return "";
            value = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(value, @"(\\+)$", @"$1$1");
        }

        /// <summary>
        /// Handles at most one file per Idling call, so several files are imported over several
        /// idle ticks.
        /// </summary>
        private void Uiapp_Idling(object sender, IdlingEventArgs e)
        {
            try
            {

                lock (balanceLock)
                {
                    FileInfo fileA;
                    if (queue.Count > 0 && queue.TryDequeue(out fileA))
                    {
                        // A file still being written goes back to the end of the queue to be
                        // retried on a later tick.
                        if (!IsFileLocked(fileA))
                        {
                            App.FailureHandling.FailEnable = true;
                            try
                            {
                                // Any failure of this import is ignored; the file is still deleted
                                // below.
                                Helper.CreateFamily(fileA.FullName, uiapp, uidoc, doc, app, false);
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (File.Exists(fileA.FullName))
                                {
                                    // Deleting the file after the attempt stops it from being
                                    // imported again.
                                    File.Delete(fileA.FullName);
                                }
                            }
                            catch
                            {

                            }

                            // FailEnable is set only while a family is being created.
                            App.FailureHandling.FailEnable = false;
                        }
                        else
                        {
                            queue.Enqueue(fileA);
                        }
                    }
                }

            }
            catch (Exception ex1)
            {

            }
        }

        Process process;
        Autodesk.Revit.UI.UIApplication uiapp;

        /// <summary>
        /// Serves both Created and Changed events, which one write can raise several times; a file
        /// already queued with the same name and creation time is not added again.
        /// </summary>
        private void Fw_Created(object sender, FileSystemEventArgs e)
        {
            try
            {
                String fileA = e.FullPath;
                FileInfo fi = new FileInfo(fileA);

                lock (balanceLock)
                {
                    if (queue.FirstOrDefault(a => a.Name == fi.Name && a.CreationTime == fi.CreationTime) == null)
                    {
                        queue.Enqueue(fi);
                    }
                }
            }
            catch (Exception ex1)
            {

            }
        }

        /// <summary>
        /// Opening for read fails with an IOException while another process holds the file.
        /// </summary>
        bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // FileNotFoundException is an IOException, so a missing file returns false; the
                // Idling handler then tries to import it, and the empty catch swallows that
                // failure.
                stream = file.Open(FileMode.Open, FileAccess.Read);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //a file that does not exist (has already been processed) is not locked
                return File.Exists(file.FullName);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Runs on its own thread and blocks for as long as the tool is open.
        /// </summary>
        private void WatchToolOutput()
        {
            try
            {
                FileSystemWatcher fw = new FileSystemWatcher()
                {
                    Path = Path.Combine(Path.GetTempPath(), "LorberiaImport", "Revit"),
                    Filter = "*.ifc",
                    IncludeSubdirectories = false,
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime

                };

                fw.Created += Fw_Created;
                fw.Changed += Fw_Created;

                // Enabled before the process starts, so a file written at once is still seen.
                fw.EnableRaisingEvents = true;
                process.Start();
                process.WaitForExit();
                // Events stop once the tool exits; files already queued are still imported by the
                // Idling handler.
                fw.EnableRaisingEvents = false;
            }
            catch (Exception)
            {

            }

        }

        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    }
}
