// Stand-in for the Revit API (RevitAPIUI, not Autodesk's code): ribbon, UI application and
// document, command interfaces. The host fills placement points for interactive placement.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Cancelled = 1, Succeeded = 0, Failed = -1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIControlledApplication
    {
        public UIControlledApplication(ApplicationServices.Application app) { ControlledApplication = new ApplicationServices.ControlledApplication(app); }
        public ApplicationServices.ControlledApplication ControlledApplication { get; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
        public RibbonPanel CreateRibbonPanel(string name)
        {
            if (Panels.Any(p => p.Name == name)) throw new ArgumentException("A panel named " + name + " exists.");
            var panel = new RibbonPanel(name);
            Panels.Add(panel);
            return panel;
        }
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string name) { Name = name; }
        public string Name { get; }
        public List<PushButtonData> Items { get; } = new List<PushButtonData>();
        public RibbonItem AddItem(RibbonItemData data)
        {
            // Only PushButtonData can be added here; any other RibbonItemData, such as a pulldown
            // or split button, throws InvalidCastException, whereas Revit also accepts those
            // kinds.
            var button = (PushButtonData)data;
            if (Items.Any(i => i.Name == button.Name)) throw new ArgumentException("An item named " + button.Name + " exists.");
            Items.Add(button);
            // Returns a plain RibbonItem that carries only the name, whereas Revit returns a
            // PushButton for push-button data.
            return new RibbonItem(button.Name);
        }
    }

    public class RibbonItem
    {
        internal RibbonItem(string name) { Name = name; }
        public string Name { get; }
    }

    public abstract class RibbonItemData
    {
        public string Name { get; protected set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        /// <summary>In Revit a WPF ImageSource; typed object here so the stand-in needs no WPF.</summary>
        public object LargeImage { get; set; }
        public object Image { get; set; }
        public ContextualHelp ContextualHelp { get; private set; }
        public void SetContextualHelp(ContextualHelp help) => ContextualHelp = help;
    }

    public class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        { Name = name; Text = text; AssemblyName = assemblyName; ClassName = className; }
        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public enum ContextualHelpType { Url, ChmFile, Context, ContextId }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType type, string path) { HelpType = type; HelpPath = path; }
        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application app) { Application = app; }
        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; set; }
        public event EventHandler<Events.IdlingEventArgs> Idling;
        /// <summary>Raised by the host when it has nothing else to do.</summary>
        public void RaiseIdling() => Idling?.Invoke(this, new Events.IdlingEventArgs());
    }

    public class UIDocument
    {
        public UIDocument(Document doc) { Document = doc; }
        public Document Document { get; }
        public Selection.Selection Selection { get; } = new Selection.Selection();
        /// <summary>Where the user clicks during interactive placement, set by the host.</summary>
        public List<XYZ> PlacementPoints { get; } = new List<XYZ>();

        /// <summary>Places one instance per host click, then ends as Revit does when the user cancels.</summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol symbol)
        {
            foreach (var point in PlacementPoints)
            {
                using (var t = new Transaction(Document, "Place"))
                {
                    t.Start();
                    Document.Create.NewFamilyInstance(point, symbol, DB.Structure.StructuralType.NonStructural);
                    t.Commit();
                }
            }
            throw new Exceptions.OperationCanceledException("Placement ended.");
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private readonly List<ElementId> ids = new List<ElementId>();
        public ICollection<ElementId> GetElementIds() => ids.ToList();
        public void SetElementIds(ICollection<ElementId> elementIds) { ids.Clear(); ids.AddRange(elementIds); }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs { }
}

namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : System.OperationCanceledException
    {
        public OperationCanceledException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}
