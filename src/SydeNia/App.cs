/*
 * Creates a ribbon panel with three buttons at startup and implements their commands. Import and
 * SaveFamily ask the user for an IFC file and pass it to Helper.CreateFamily; they differ only in
 * the dialog title and the final flag. Import2 launches an external design tool found through the
 * registry and watches its temp output folder on a background thread. Each IFC file that appears
 * is queued, and queued files become families one per Revit Idling call. Around every CreateFamily
 * call the shared App.FailureHandling.FailEnable flag is raised, so the FailuresProcessing handler
 * registered at startup deletes failure messages.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.ExternalService;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using BitmapSource = System.Windows.Media.Imaging.BitmapSource;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using Thread = System.Threading.Thread;

namespace SydeNia;

internal class App : IExternalApplication
{
    #region Private fields

    /// <summary>
    /// Full path of this add-in assembly. Each PushButtonData points Revit at this file to load the
    /// command class named by the button.
    /// </summary>
    private static string dllLocation = Assembly.GetExecutingAssembly().Location;

    /// <summary>
    /// Revit UI language, read once in OnStartup. The commands compare it with Czech, Russian and
    /// German and fall back to the English tables for any other value.
    /// </summary>
    public static LanguageType Lang;


    #endregion

    #region Public methods and operators

    /// <summary>
    /// Reads the language, builds the localized texts, adds the three buttons and hooks failure
    /// handling. It returns Succeeded in every case, so a failed event subscription does not stop
    /// the add-in from loading.
    /// </summary>
    public Result OnStartup(UIControlledApplication a)
    {
        Lang = a.ControlledApplication.Language;

        var assemblyVersion = typeof(App).Assembly.GetName().Version;
        var assemblyVersionString = assemblyVersion.ToString(3);
        var ribbonPanel = a.CreateRibbonPanel("Mandík");

        // set text content based on Revit-language enum:
        string buttonNameA = default, tooltipA = default, tooltipLongA = default, urlA = default;
        string buttonNameB = default, tooltipB = default;
        string buttonNameC = default, tooltipC = default;
        // Each language branch sets all eight texts; the last branch covers every other Revit
        // language.
        if (Lang == LanguageType.Czech)
        {
            buttonNameA = "Mandík\nimportovat IFC";
            tooltipA = "Importuje geometrii ze souboru IFC, který byl vytvořen aplikací AHUMAN.";
            tooltipLongA = "Vaše používaná verze pluginu " + assemblyVersionString + ".";
            urlA = "http://www.lorberia.example/";
            buttonNameB = "Mandík\notevřít AHUMAN";
            tooltipB = "Otevře aplikaci Mandík AHUMAN.";
            buttonNameC = "Mandík\nuložit rodinu";
            tooltipC = "Převede rodinu ze souboru IFC a uloží ji na disk.";
        }
        else if (Lang == LanguageType.Russian)
        {
            buttonNameA = "Mandík\nвставить IFC";
            tooltipA = "Импортирует геометрию из файла IFC, который был создан приложений AHUMAN.";
            tooltipLongA = " " + assemblyVersionString + ".";
            urlA = "http://www.lorberia.example/?%2F&lang=ru-RU";
            buttonNameB = "Mandík\nоткрыть AHUMAN";
            tooltipB = "";
            buttonNameC = "Mandík\nuložit rodinu";
            tooltipC = "Převede rodinu ze souboru IFC a uloží ji na disk.";
        }
        else if (Lang == LanguageType.German)
        {
            buttonNameA = "Mandík\nimportovat IFC";
            tooltipA = "Importuje geometrii ze souboru IFC, který byl vytvořen aplikací AHUMAN.";
            tooltipLongA = "Vaše používaná verze pluginu " + assemblyVersionString + ".";
            urlA = "http://www.lorberia.example/?%2F&lang=de-DE";
            buttonNameB = "Mandík\notevřít AHUMAN";
            tooltipB = "Otevře aplikaci Mandík AHUMAN.";
            buttonNameC = "Mandík\nuložit rodinu";
            tooltipC = "Převede rodinu ze souboru IFC a uloží ji na disk.";
        }
        else
        {
            buttonNameA = "Mandík\nIFC import";
            tooltipA = "Imports the geometry from the IFC file. The IFC file must be created by AHUMAN.";
            tooltipLongA = "Currently used version of plugin is " + assemblyVersionString + ".";
            urlA = "http://www.lorberia.example/?%2F&lang=en-US";
            buttonNameB = "Mandík\nopen AHUMAN";
            tooltipB = "Opens application Mandík AHUMAN.";
            buttonNameC = "Mandík\nuložit rodinu";
            tooltipC = "Převede rodinu ze souboru IFC a uloží ji na disk.";
        }

        // create and populate button A - Import free-form family from AHUMAN IFC:
        var pushButtonA_Data =
            new PushButtonData("import", buttonNameA, dllLocation, "SydeNia.Import");
        // The first PushButtonData argument is the internal button name, which must differ among
        // items on the panel; the last names the IExternalCommand class, here Import. All three
        // buttons share the same help link and long description.
        pushButtonA_Data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, urlA));
        pushButtonA_Data.ToolTip = tooltipA;
        pushButtonA_Data.LongDescription = tooltipLongA;
        try { AddImageButton(pushButtonA_Data, Properties.Resources.Logo); } catch { }
        // Items appear on the panel in the order they are added: import, save family, then launch
        // the external tool.
        ribbonPanel.AddItem(pushButtonA_Data);

        // create and populate button C - Save family from AHUMAN IFC:
        var pushButtonSaveFamily_Data =
            new PushButtonData("saveFamily", buttonNameC, dllLocation, "SydeNia.SaveFamily");
        pushButtonSaveFamily_Data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, urlA));
        pushButtonSaveFamily_Data.ToolTip = tooltipC;
        pushButtonSaveFamily_Data.LongDescription = tooltipLongA;
        try { AddImageButton(pushButtonSaveFamily_Data, Properties.Resources.Logo); } catch { }
        ribbonPanel.AddItem(pushButtonSaveFamily_Data);

        // create and populate button B - Open AHUMAN:
        var pushButtonB_Data =
            new PushButtonData("import2", buttonNameB, dllLocation, "SydeNia.Import2");
        // Targets Import2, which starts the external tool instead of showing a file dialog.
        pushButtonB_Data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, urlA));
        pushButtonB_Data.ToolTip = tooltipB;
        pushButtonB_Data.LongDescription = tooltipLongA;
        try { AddImageButton(pushButtonB_Data, Properties.Resources.Logo); } catch { }
        ribbonPanel.AddItem(pushButtonB_Data);

        try
        {
            // A single handler serves the whole session. It acts only while
            // App.FailureHandling.FailEnable is true, so only failures raised during this add-in's
            // family creation are affected.
            a.ControlledApplication.FailuresProcessing += Dialog_event;
        }
        catch
        {
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Sets the large 32×32 and the small 16×16 ribbon image from one bitmap. Each conversion has
    /// its own try, so a failure leaves only that image unset; a host without WPF fails the whole
    /// call, which the caller's try turns into a button without images.
    /// </summary>
    private static void AddImageButton(PushButtonData newButton, System.Drawing.Bitmap image)
    {
        try
        {
            // GetHbitmap yields a GDI bitmap handle, which CreateBitmapSourceFromHBitmap turns
            // into a WPF BitmapSource scaled to the requested size.
            newButton.LargeImage = Imaging.CreateBitmapSourceFromHBitmap(
                image.GetHbitmap(), IntPtr.Zero, System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromWidthAndHeight(32, 32));
        }
        catch
        {
        }

        try
        {
            newButton.Image = Imaging.CreateBitmapSourceFromHBitmap(
                image.GetHbitmap(), IntPtr.Zero, System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromWidthAndHeight(16, 16));
        }
        catch
        {
        }
    }

    public Result OnShutdown(UIControlledApplication a)
    {
        return Result.Succeeded;
    }

    /// <summary>
    /// Raised on failure processing in any open document. While the flag is set, it removes each
    /// reported failure message through DeleteWarning so that the messages are not shown to the
    /// user.
    /// </summary>
    private void Dialog_event(object sender, FailuresProcessingEventArgs e)
    {
        if (FailureHandling.FailEnable)
        {
            FailuresAccessor failAccessor = e.GetFailuresAccessor();
            var failList = failAccessor.GetFailureMessages().ToList();
            foreach (FailureMessageAccessor failure in failList) failAccessor.DeleteWarning(failure);
        }
    }

    #endregion

    /// <summary>
    /// Static holder for the flag shared by the commands and Dialog_event. Commands set it to true
    /// just before Helper.CreateFamily and back to false after.
    /// </summary>
    public static class FailureHandling
    {
        #region Public properties

        public static bool FailEnable { get; set; } = false;

        #endregion
    }
}

#region Classes

/// <summary>
/// With Manual transaction mode Revit opens no transaction for the command, so document changes
/// must happen in transactions opened by the called code.
/// </summary>
[TransactionAttribute(TransactionMode.Manual)]
public class Import : IExternalCommand
{
    #region Public methods

    /// <summary>
    /// Refuses family documents, shows an informational note, lets the user pick one .ifc file and
    /// passes its path to Helper.CreateFamily with false as the last argument. Cancelling the
    /// dialog returns Failed; an exception lowers the flag and returns Failed with its message.
    /// </summary>
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        UIApplication uiapp = commandData.Application;
        Autodesk.Revit.DB.Document doc = uiapp.ActiveUIDocument.Document;
        Autodesk.Revit.ApplicationServices.Application app = uiapp.Application;
        UIDocument uidoc = uiapp.ActiveUIDocument;
        try
        {
            if (doc.IsFamilyDocument)
            {
                return Result.Failed;
            }

            // varování:
            var warning = "";
            var warningTitle = "";
            if (App.Lang == LanguageType.Czech)
            {
                // In each language table, index 10 is the note text and 14 its title; SaveFamily
                // shows the same note with title 12.
                warning = Language.LangCZ[10];
                warningTitle = Language.LangCZ[14];
            }
            else if (App.Lang == LanguageType.Russian)
            {
                warning = Language.LangRU[10];
                warningTitle = Language.LangRU[14];
            }
            else if (App.Lang == LanguageType.German)
            {
                warning = Language.LangDE[10];
                warningTitle = Language.LangDE[14];
            }
            else
            {
                warning = Language.LangEN[10];
                warningTitle = Language.LangEN[14];
            }

            MessageBox.Show(warning, warningTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // uživatelský výběr přes Windows Forms
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "IFC Files (*.ifc)|*.ifc";
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return Result.Failed;
            }
            else
            {
                // Raising the flag makes Dialog_event delete failure messages while the family is
                // created; the flag is lowered right after.
                App.FailureHandling.FailEnable = true;
                Helper.CreateFamily(openFileDialog.FileName, uiapp, uidoc, doc, app,false);
                App.FailureHandling.FailEnable = false;
            }
        }
        catch (Exception e)
        {
            App.FailureHandling.FailEnable = false;
            message = e.Message;
            return Result.Failed;
        }

        return Result.Succeeded;
    }

    #endregion
}

/// <summary>
/// Launches the external tool, collects the IFC files it writes to the temp output folder and
/// imports them while Revit is idle. The command returns as soon as the tool is started on a
/// background thread.
/// </summary>
[TransactionAttribute(TransactionMode.Manual)]
public class Import2 : IExternalCommand
{
    #region Private fields

    /// <summary>
    /// Static fields, so each run of the command overwrites them; the Idling handler imports into
    /// the document that was active when the command last ran.
    /// </summary>
    private static Autodesk.Revit.ApplicationServices.Application app;
    /// <summary>
    /// Guards queue between the watcher thread (Fw_Created) and Revit's main thread
    /// (Uiapp_Idling), keeping the duplicate check and the enqueue together.
    /// </summary>
    private readonly object balanceLock = new object();
    private static UIDocument uidoc;
    private static Autodesk.Revit.DB.Document doc;
    private Process process;
    /// <summary>
    /// IFC files reported by the watcher and waiting to be imported.
    /// </summary>
    private ConcurrentQueue<FileInfo> queue = new ConcurrentQueue<FileInfo>();
    private UIApplication uiapp;
    private static String LorberiaImport = "LorberiaImport";
    /// <summary>
    /// Closes a quoted argument that ends with the directory separator. Windows argument parsing
    /// reads a backslash before a quote as an escape, so there the backslash is doubled.
    /// </summary>
    private static readonly string EndQuote = Path.DirectorySeparatorChar == '\\' ? "\\\"" : "\"";
    /// <summary>
    /// Type parameter names read from a selected instance's family type. The current names are
    /// tried first, then the legacy ones.
    /// </summary>
    public static String LorberiaFileName = "MANFileName";
    public static String LorberiaCode = "MANCode";
    public static String LorberiaFileNameLegacy = @"LorberiaFileName";
    public static String LorberiaCodeLegacy = @"LorberiaCode";

    #endregion

    [DllImport("user32.dll")]
    private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    #region Public methods

    /// <summary>
    /// Finds the tool's executable, builds its command line from the current selection, subscribes
    /// to Idling and starts the watcher thread.
    /// </summary>
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        uiapp = commandData.Application;
        app = uiapp.Application;
        uidoc = uiapp.ActiveUIDocument;
        doc = uiapp.ActiveUIDocument.Document;
        try
        {
            if (doc.IsFamilyDocument)
            {
                return Result.Failed;
            }

            // The output folder must exist before the watcher is created on it and before the tool
            // is pointed at it.
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), LorberiaImport, "Revit"));
            process = new Process();

            try
            {
                // The default value of this per-user shell open command holds the tool's
                // executable path.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(
                           @"Software\Classes\LorberiaAHU\shell\open\command\"))
                {
                    if (key != null)
                    {
                        Object value = key.GetValue("");
                        if (value != null)
                        {
                            var command = value as String;
                            // The command is expected to start with a quoted path. For example,
                            // "C:\Tools\app.exe" "%1" splits on quotes into "", C:\Tools\app.exe,
                            // " ", %1, "", so index 1 is the path. An unquoted value makes g[1]
                            // throw, and the catch leaves the file name empty.
                            string[] parts = command.Split('\"');
                            process.StartInfo.FileName = parts[1];
                        }
                    }
                }
            }
            catch
            {
            }

            // Without a usable executable, the user is offered the download page. Yes opens it in
            // the default browser, and the command ends with Failed either way.
            if (string.IsNullOrEmpty(process.StartInfo.FileName) || !File.Exists(process.StartInfo.FileName))
            {
                var URL = "";
                var downloadQuestion = "";
                var title = "";
                if (App.Lang == LanguageType.Czech)
                {
                    URL = "https://www.lorberia.example/ke-stazeni/programy-cs";
                    downloadQuestion = Language.LangCZ[11];
                    title = Language.LangCZ[13];
                }
                else if (App.Lang == LanguageType.Russian)
                {
                    URL = "https://www.lorberia.example/%D1%81%D0%BA%D0%B0%D1%87%D0%B0%D1%82%D1%8C/%D0%BF%D1%80%D0%BE%D0%B3%D1%80%D0%B0%D0%BC%D0%BC%D0%B0-1";
                    downloadQuestion = Language.LangRU[11];
                    title = Language.LangRU[13];
                }
                else if (App.Lang == LanguageType.German)
                {
                    URL = "https://www.lorberia.example/download/programme-2";
                    downloadQuestion = Language.LangDE[11];
                    title = Language.LangDE[13];
                }
                else
                {
                    URL = "https://www.lorberia.example/en/download/programs-1";
                    downloadQuestion = Language.LangEN[11];
                    title = Language.LangEN[13];
                }

                // The URL is inserted into the localized format string; DefaultDesktopOnly shows
                // the box on the default desktop.
                if (AskDownload(String.Format(downloadQuestion, URL), title))
                {
                    Process.Start(new ProcessStartInfo(URL) {UseShellExecute = true});
                    return Result.Failed;
                }

                return Result.Failed;
            }

            // The tool runs inside the same folder the watcher observes.
            process.StartInfo.WorkingDirectory = Path.Combine(Path.GetTempPath(), LorberiaImport, "Revit");


            // Only family instances count; other selected elements are ignored. With several
            // instances, only the first one's type is used.
            List<FamilyInstance> selected = uidoc.Selection.GetElementIds().Select(a => doc.GetElement(a))
                .OfType<FamilyInstance>().ToList();
            if (selected.Count == 0)
            {
                // With nothing selected, the tool is asked for a new unit, e.g. "-revit:new"
                // "-outputpath:<temp>\LorberiaImport\Revit\\" with the directory separator before
                // the closing quote, doubled where it is a backslash (EndQuote).
                process.StartInfo.Arguments = "\"-revit:new\" \"-outputpath:" +
                                        Path.Combine(Path.GetTempPath(), LorberiaImport, "Revit") + Path.DirectorySeparatorChar + EndQuote;
            }
            else
            {
                FamilySymbol symbol = selected.FirstOrDefault().Symbol;
                Parameter fileName = symbol.LookupParameter(LorberiaFileName) ?? symbol.LookupParameter(LorberiaFileNameLegacy);
                Parameter code = symbol.LookupParameter(LorberiaCode) ?? symbol.LookupParameter(LorberiaCodeLegacy);

                // Editing needs both the code and file-name parameters on the type. If either is
                // missing under both names, the command fails without launching anything. Quotes
                // are stripped from the values so they cannot break the quoted arguments, and a
                // null value becomes an empty quoted argument.
                if (fileName != null && code != null)
                {
                    process.StartInfo.Arguments = "\"-revit:edit\" \"-outputpath:" +
                                            Path.Combine(Path.GetTempPath(), LorberiaImport, "Revit") + Path.DirectorySeparatorChar + EndQuote + " " +
                                            $"\"{code.AsString()?.Replace("\"", "")}\" \"{fileName.AsString()?.Replace("\"", "")}\"";
                }
                else
                {
                    return Result.Failed;
                }
            }



            process.EnableRaisingEvents = true;

            // Imports run in the Idling handler because Revit API calls belong on Revit's main
            // thread, not on the watcher thread.
            uiapp.Idling += Uiapp_Idling;

            // Runs the tool and the watcher off the UI thread, because WatchToolOutput blocks until
            // the tool exits.
            Thread thread = new Thread(WatchToolOutput);
            thread.Start();
        }
        catch (Exception e)
        {
            message = e.Message;
            return Result.Failed;
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Asks in a WPF box whether to open the download page. The box is kept in its own method, so
    /// a host without WPF fails only at this call, which Execute's catch ends.
    /// </summary>
    private static bool AskDownload(string text, string title)
    {
        return System.Windows.MessageBox.Show(text, title,
                   System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.Yes,
                   System.Windows.MessageBoxOptions.DefaultDesktopOnly) == System.Windows.MessageBoxResult.Yes;
    }

    /// <summary>
    /// Handles at most one queued file per Idling call. If the file can be opened, it is imported
    /// and then deleted. If it is still locked, for example while being written, it goes back to
    /// the end of the queue for a later idle call.
    /// </summary>
    private void Uiapp_Idling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs e)
    {
        try
        {
            lock (balanceLock)
            {
                FileInfo result = null;
                if (queue.Count > 0)
                {
                    if (queue.TryDequeue(out result))
                    {
                        if (!IsFileLocked(result))
                        {
                            App.FailureHandling.FailEnable = true;

                            try
                            {
                                Helper.CreateFamily(result.FullName, uiapp, uidoc, doc, app,false);
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (File.Exists(result.FullName))
                                {
                                    // The file is deleted after the import attempt, whether or not
                                    // CreateFamily threw.
                                    File.Delete(result.FullName);
                                }
                            }
                            catch
                            {
                            }

                            App.FailureHandling.FailEnable = false;
                        }
                        else
                        {
                            queue.Enqueue(result);
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Handles both Created and Changed events. One write can raise several events, so a file is
    /// enqueued only if no queued entry has the same name and creation time. Once a file has been
    /// dequeued, a later event for it enqueues it again.
    /// </summary>
    private void Fw_Created(object sender, FileSystemEventArgs e)
    {
        try
        {
            string fullPath = e.FullPath;
            var fi = new FileInfo(fullPath);

            lock (balanceLock)
            {
                FileInfo queued = queue.FirstOrDefault(a => a.Name == fi.Name && a.CreationTime == fi.CreationTime);

                if (queued == null)
                {
                    queue.Enqueue(fi);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Opening for read fails with IOException while another process holds the file exclusively.
    /// Only that exception counts as locked, and only while the file still exists; any other
    /// exception reaches the caller.
    /// </summary>
    private bool IsFileLocked(FileInfo file)
    {
        FileStream stream = null;
        try
        {
            stream = file.Open(FileMode.Open, FileAccess.Read);
        }
        catch (IOException)
        {
            return File.Exists(file.FullName);
        }
        finally
        {
            if (stream != null)
            {
                stream.Close();
            }
        }

        //file is not locked
        return false;
    }

    /// <summary>
    /// Runs on the background thread: watches the output folder for *.ifc files, starts the tool
    /// and blocks until it exits, then stops watching. Files already queued are still imported by
    /// the Idling handler afterwards.
    /// </summary>
    private void WatchToolOutput()
    {
        try
        {
            // LastWrite is in the filter, so Changed also fires while the tool writes a file, not
            // only when the file is created.
            var watcher = new FileSystemWatcher
            {
                Path = Path.Combine(Path.GetTempPath(), LorberiaImport, "Revit"),
                Filter = "*.ifc",
                IncludeSubdirectories = false,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime
            };
            watcher.Created += Fw_Created;
            watcher.Changed += Fw_Created;

            // Watching begins before the tool starts, so no early output file is missed.
            watcher.EnableRaisingEvents = true;

            process.Start();
            process.WaitForExit();
            watcher.EnableRaisingEvents = false;
        }
        catch (Exception)
        {
        }
    }

    #endregion
}

/// <summary>
/// Follows the same flow as Import, but shows title index 12 and passes true as the last argument
/// of Helper.CreateFamily.
/// </summary>
[TransactionAttribute(TransactionMode.Manual)]
public class SaveFamily : IExternalCommand
{
    #region Public methods

    /// <summary>
    /// Refuses family documents. Cancelling the file dialog returns Failed; an exception lowers
    /// the flag and returns Failed with its message.
    /// </summary>
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        UIApplication uiapp = commandData.Application;
        Autodesk.Revit.DB.Document doc = uiapp.ActiveUIDocument.Document;
        Autodesk.Revit.ApplicationServices.Application app = uiapp.Application;
        UIDocument uidoc = uiapp.ActiveUIDocument;

        try
        {
            if (doc.IsFamilyDocument)
            {
                return Result.Failed;
            }

            // varování:
            var warning = "";
            var warningTitle = "";
            if (App.Lang == LanguageType.Czech)
            {
                warning = Language.LangCZ[10];
                warningTitle = Language.LangCZ[12];
            }
            else if (App.Lang == LanguageType.Russian)
            {
                warning = Language.LangRU[10];
                warningTitle = Language.LangRU[12];
            }
            else if (App.Lang == LanguageType.German)
            {
                warning = Language.LangDE[10];
                warningTitle = Language.LangDE[12];
            }
            else
            {
                warning = Language.LangEN[10];
                warningTitle = Language.LangEN[12];
            }

            MessageBox.Show(warning, warningTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // uživatelský výběr přes Windows Forms
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "IFC Files (*.ifc)|*.ifc";
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return Result.Failed;
            }
            else
            {
                // The flag lets Dialog_event delete failure messages only for the duration of this
                // call.
                App.FailureHandling.FailEnable = true;
                Helper.CreateFamily(openFileDialog.FileName, uiapp, uidoc, doc, app, true);
                App.FailureHandling.FailEnable = false;
            }
        }
        catch (Exception e)
        {
            App.FailureHandling.FailEnable = false;
            message = e.Message;
            return Result.Failed;
        }

        return Result.Succeeded;
    }
    #endregion
}


#endregion
