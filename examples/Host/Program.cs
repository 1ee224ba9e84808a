// Example host: plays Revit's part for the SydeNia add-in over the Revit API stand-in. It loads the
// add-in's App as Revit does, prints the ribbon it built, runs one command from its button and
// prints what the project then holds.
// Usage: Host.exe [import|savefamily|import2] [English_USA|Czech|Russian|German] [idle seconds]
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

internal static class Program
{
    private static int Main(string[] args)
    {
        string command = args.Length > 0 ? args[0] : "";
        var language = args.Length > 1 ? (LanguageType)Enum.Parse(typeof(LanguageType), args[1], true) : LanguageType.English_USA;
        int idleSeconds = args.Length > 2 ? int.Parse(args[2]) : 20;

        var app = new Application("2023", language);
        var controlled = new UIControlledApplication(app);
        var addin = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SydeNia.dll"));
        var startup = (IExternalApplication)Activator.CreateInstance(addin.GetType("SydeNia.App"), true);
        Console.WriteLine("OnStartup: " + startup.OnStartup(controlled));
        foreach (var panel in controlled.Panels)
        {
            Console.WriteLine("Panel: " + panel.Name);
            foreach (var b in panel.Items)
                Console.WriteLine($"  Button {b.Name}: \"{b.Text.Replace("\n", " ")}\" -> {b.ClassName}; tooltip \"{b.ToolTip}\"; image {(b.LargeImage == null ? "none" : "set")}");
        }

        var project = app.NewProjectDocument("Project1");
        var uiapp = new UIApplication(app) { ActiveUIDocument = new UIDocument(project) };
        uiapp.ActiveUIDocument.PlacementPoints.Add(XYZ.Zero);
        if (command != "")
        {
            var button = controlled.Panels.SelectMany(p => p.Items).First(b => b.Name.Equals(command, StringComparison.OrdinalIgnoreCase));
            var cmd = (IExternalCommand)Activator.CreateInstance(Assembly.LoadFrom(button.AssemblyName).GetType(button.ClassName));
            string message = "";
            Console.WriteLine($"{button.ClassName}.Execute: " + cmd.Execute(new ExternalCommandData { Application = uiapp }, ref message, new ElementSet()));
            // Revit raises Idling whenever it waits for the user; the host does so for a while.
            for (var end = DateTime.Now.AddSeconds(command == "import2" ? idleSeconds : 0); DateTime.Now < end; Thread.Sleep(200))
                uiapp.RaiseIdling();
        }

        foreach (var family in project.Elements.OfType<Family>())
        {
            Console.WriteLine("Family: " + family.Name);
            foreach (var line in family.Source.Describe().Skip(1)) Console.WriteLine("  " + line);
        }
        foreach (var instance in project.Elements.OfType<FamilyInstance>())
            Console.WriteLine($"Instance {instance.Id} of {instance.Symbol.FamilyName}/{instance.Name} at {(instance.Location as LocationPoint)?.Point}");
        Console.WriteLine("Open documents: " + string.Join(", ", app.Documents.OfType<Document>().Select(d => d.Title + (d.PathName != null ? " (" + d.PathName + ")" : ""))));
        return 0;
    }
}
