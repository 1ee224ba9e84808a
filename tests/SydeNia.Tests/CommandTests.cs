using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Xunit;

namespace SydeNia.Tests
{
    public class CommandTests : IDisposable
    {
        /// <summary>
        /// Shell open command of the LorberiaAHU class under HKEY_CURRENT_USER; the tests register
        /// or remove the tool through this key, and Import2 only launches a tool when it is
        /// present.
        /// </summary>
        private const string ToolKey = @"Software\Classes\LorberiaAHU\shell\open\command";
        /// <summary>
        /// Folder that Import2 creates and watches; a file written here is imported on Idling and
        /// then deleted, as Import2ImportsWhatTheToolWrites checks.
        /// </summary>
        private static readonly string Output = Path.Combine(Path.GetTempPath(), "LorberiaImport", "Revit");

        public CommandTests()
        {
            // Passing false makes the delete a no-op when the key is absent. Emptying the folder
            // matters because File.Copy without overwrite throws IOException when unit.ifc is left
            // over from an earlier test.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\LorberiaAHU", false);
            if (Directory.Exists(Output)) foreach (var f in Directory.GetFiles(Output)) File.Delete(f);
        }

        /// <summary>
        /// Removes the key again so no test leaves the tool registered for the tests that follow.
        /// </summary>
        public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\LorberiaAHU", false);

        /// <summary>
        /// Runs App.OnStartup on a fresh controlled application and returns it so callers can
        /// inspect the ribbon; the failure test relies on this call to hook the application's
        /// failure processing before it raises it.
        /// </summary>
        private static UIControlledApplication Start(Application app)
        {
            var controlled = new UIControlledApplication(app);
            Assert.Equal(Result.Succeeded, new App().OnStartup(controlled));
            return controlled;
        }

        /// <summary>Registers the tool stand-in, which writes the sample, as the design tool.</summary>
        private static void RegisterTool()
        {
            // Climbs five levels from the binary folder, for example bin/Debug/<framework>/ up to
            // the repository root, so the project's output must sit three folders below the
            // project folder.
            var tool = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/AhuTool/ahutool"));
            // The empty name sets the key's default value; the quoted tool path is followed by a
            // quoted %1 placeholder, as Windows shell open commands expect.
            using (var key = Registry.CurrentUser.CreateSubKey(ToolKey)) key.SetValue("", "\"" + tool + "\" \"%1\"");
            Environment.SetEnvironmentVariable("AHU_SAMPLE", CreateFamilyTests.Data("unit.ifc"));
        }

        /// <summary>
        /// Gives the command an empty element set and discards the message it may write back,
        /// returning only its Result.
        /// </summary>
        private static Result Run(IExternalCommand command, UIApplication uiapp)
        {
            string message = "";
            return command.Execute(new ExternalCommandData { Application = uiapp }, ref message, new ElementSet());
        }

        /// <summary>
        /// The newline in the expected text splits the first button label over two lines, and the
        /// Spanish case checks a language other than Czech; App.Lang must record whichever language
        /// the application reports.
        /// </summary>
        [Theory]
        [InlineData(LanguageType.Czech, "Mandík\nimportovat IFC")]
        [InlineData(LanguageType.Spanish, "Mandík\nIFC import")]
        public void StartupMakesThreeButtonsInTheRevitLanguage(LanguageType language, string importText)
        {
            var panel = Assert.Single(Start(new Application("2023", language)).Panels);
            Assert.Equal(new[] { "SydeNia.Import", "SydeNia.SaveFamily", "SydeNia.Import2" }, panel.Items.Select(b => b.ClassName));
            Assert.Equal(importText, panel.Items[0].Text);
            // Every button must name the add-in assembly's own location, since Revit loads the
            // command class from that file.
            Assert.All(panel.Items, b => Assert.Equal(typeof(App).Assembly.Location, b.AssemblyName));
            Assert.Equal(language, App.Lang);
        }

        /// <summary>
        /// With the flag raised, the handler deletes the one warning and leaves 0 messages; with it
        /// lowered the warning stays and 1 remains.
        /// </summary>
        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void FailureMessagesAreDeletedOnlyWhileTheFlagIsRaised(bool raised, int left)
        {
            var app = new Application("2023", LanguageType.English_USA);
            Start(app);
            var family = new Document(app, "Family1", true);
            var accessor = new FailuresAccessor(family);
            accessor.Messages.Add(new FailureMessageAccessor("Form has no volume."));
            App.FailureHandling.FailEnable = raised;
            app.RaiseFailuresProcessing(family, accessor);
            // The flag is static on App.FailureHandling, so it is lowered straight after the raise
            // to keep later tests from deleting failures.
            App.FailureHandling.FailEnable = false;
            Assert.Equal(left, accessor.GetFailureMessages().Count);
        }

        /// <summary>
        /// Answers the command's dialogs as a user would, each once it is shown: Enter on the note,
        /// then the path in the open and the save dialog.
        /// </summary>
        private static System.Diagnostics.Process Answer(params string[] paths)
        {
            // Each wait gives up after 60 seconds if no visible window title matches exactly, then
            // pauses one second so the window can take keys. With two paths the script presses
            // Enter on the OK note, types the first path into Open, then the second into Save As.
            string Wait(string name) => $"timeout 60 xdotool search --sync --onlyvisible --name '{name}' >/dev/null; sleep 1; ";
            var script = Wait("^OK$") + "xdotool key Return" + string.Concat(paths.Select((p, i) =>
                $"; {Wait(i == 0 ? "^Open$" : "^Save As$")}xdotool type --delay 20 '{p}'; xdotool key Return"));
            // Runs bash directly rather than through the shell, concurrently with the command,
            // which blocks on the dialogs that the script answers.
            return System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("bash", $"-c \"{script}\"") { UseShellExecute = false });
        }

        [Fact]
        public void ImportLoadsTheChosenFileIntoTheProject()
        {
            var uiapp = CreateFamilyTests.NewProject();
            using (Answer(CreateFamilyTests.Data("unit.ifc")))
                Assert.Equal(Result.Succeeded, Run(new Import(), uiapp));
            // The family name comes from the sample file, so exactly one family named Sample AHU
            // must have been loaded.
            Assert.Equal("Sample AHU", Assert.Single(uiapp.ActiveUIDocument.Document.Elements.OfType<Family>()).Name);
        }

        [Fact]
        public void SaveFamilyWritesTheFamilyToTheChosenPath()
        {
            var uiapp = CreateFamilyTests.NewProject();
            var rfa = Path.Combine(Path.GetTempPath(), "SydeNia saved.rfa");
            // Deleting any earlier copy ensures that the lines read below come from this run.
            File.Delete(rfa);
            using (Answer(CreateFamilyTests.Data("unit.ifc"), rfa))
                Assert.Equal(Result.Succeeded, Run(new SaveFamily(), uiapp));
            var saved = File.ReadAllLines(rfa);
            // The saved family is a text file: three SOLID lines and a tab-separated shared
            // parameter line carrying the MANCode value.
            Assert.Equal(3, saved.Count(l => l.StartsWith("SOLID")));
            Assert.Contains("PARAMETER\t3000003\tMANCode\tspec:string.text\ttype\tAHU-0042", saved);
            // Saving must leave the project empty, close the family document so only the project
            // stays open, and write no copy under the family's own name in the temp folder.
            Assert.Empty(uiapp.ActiveUIDocument.Document.Elements);
            Assert.Single(uiapp.Application.Documents.OfType<Document>());
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "Sample AHU.rfa")));
        }

        [Fact]
        public void CommandsRefuseAFamilyDocument()
        {
            var app = new Application("2023", LanguageType.English_USA);
            // A family document as the active document makes all three commands return Failed.
            var uiapp = new UIApplication(app) { ActiveUIDocument = new UIDocument(new Document(app, "Family1", true)) };
            Assert.Equal(Result.Failed, Run(new Import(), uiapp));
            Assert.Equal(Result.Failed, Run(new SaveFamily(), uiapp));
            Assert.Equal(Result.Failed, Run(new Import2(), uiapp));
        }

        [Fact]
        public void Import2WithoutTheToolStartsNothing()
        {
            // The constructor removed the tool key, so no tool is registered here; the result of
            // Run is ignored, but the output folder must still exist.
            var uiapp = CreateFamilyTests.NewProject();
            Run(new Import2(), uiapp);
            Assert.True(Directory.Exists(Output));
            File.Copy(CreateFamilyTests.Data("unit.ifc"), Path.Combine(Output, "unit.ifc"));
            // Waits so that a watcher, if one were active, would already have queued the copied
            // file before Idling is raised; the project must then stay empty.
            Thread.Sleep(1500);
            uiapp.RaiseIdling();
            Assert.Empty(uiapp.ActiveUIDocument.Document.Elements);
        }

        [Fact]
        public void Import2ImportsWhatTheToolWrites()
        {
            RegisterTool();
            var uiapp = CreateFamilyTests.NewProject();
            Assert.Equal(Result.Succeeded, Run(new Import2(), uiapp));
            var project = uiapp.ActiveUIDocument.Document;
            // Raises Idling every 200 ms for up to 20 seconds until a family appears, because the
            // file written by the tool is only imported during Idling.
            for (var end = DateTime.Now.AddSeconds(20); DateTime.Now < end && !project.Elements.OfType<Family>().Any(); Thread.Sleep(200))
                uiapp.RaiseIdling();
            Assert.Equal("Sample AHU", Assert.Single(project.Elements.OfType<Family>()).Name);
            Assert.False(File.Exists(Path.Combine(Output, "unit.ifc")));
        }

        [Fact]
        public void Import2EditsTheSelectedUnit()
        {
            RegisterTool();
            var uiapp = CreateFamilyTests.NewProject();
            // One placement point lets the import place one instance, which is then selected so
            // that Import2 edits that unit.
            uiapp.ActiveUIDocument.PlacementPoints.Add(XYZ.Zero);
            var project = uiapp.ActiveUIDocument.Document;
            CreateFamilyTests.Import("unit.ifc", uiapp);
            uiapp.ActiveUIDocument.Selection.SetElementIds(project.Elements.OfType<FamilyInstance>().Select(i => i.Id).ToList());
            var command = new Import2();
            Assert.Equal(Result.Succeeded, Run(command, uiapp));
            var started = (System.Diagnostics.Process)typeof(Import2).GetField("process", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(command);
            // Expected command line: the edit switch, the output folder with a trailing separator,
            // then the AHU-0042 code and the .ahu path that the import stored in the unit's type
            // parameters.
            Assert.Equal($"\"-revit:edit\" \"-outputpath:{Output}{Path.DirectorySeparatorChar}\" \"AHU-0042\" \"C:\\Projects\\unit.ahu\"", started.StartInfo.Arguments);
            // The tool writes its file and exits before the next test begins.
            for (var end = DateTime.Now.AddSeconds(20); DateTime.Now < end && !File.Exists(Path.Combine(Output, "unit.ifc")); Thread.Sleep(200)) { }
            started.WaitForExit();
        }

        [Fact]
        public void Import2QueuesAFileOnce()
        {
            // Calls the private watcher handler directly with a null sender, first as Created and
            // then as Changed for the same file; the queue must hold that file only once.
            var command = new Import2();
            // The folder may be absent after the constructor, and File.Copy needs it.
            Directory.CreateDirectory(Output);
            File.Copy(CreateFamilyTests.Data("unit.ifc"), Path.Combine(Output, "unit.ifc"));
            var created = typeof(Import2).GetMethod("Fw_Created", BindingFlags.NonPublic | BindingFlags.Instance);
            var args = new FileSystemEventArgs(WatcherChangeTypes.Created, Output, "unit.ifc");
            created.Invoke(command, new object[] { null, args });
            created.Invoke(command, new object[] { null, new FileSystemEventArgs(WatcherChangeTypes.Changed, Output, "unit.ifc") });
            var queue = (ConcurrentQueue<FileInfo>)typeof(Import2).GetField("queue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(command);
            Assert.Single(queue);
        }
    }
}
