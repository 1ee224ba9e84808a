// Stand-in for the Revit API (not Autodesk's code): the application and UI objects that the
// host hands to the add-in, with Idling and FailuresProcessing events the example host raises.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Application(string versionNumber, LanguageType language)
        {
            VersionNumber = versionNumber;
            Language = language;
            Create = new Creation.Application();
        }
        public string VersionNumber { get; }
        public LanguageType Language { get; }
        public Creation.Application Create { get; }
        public DocumentSet Documents { get; } = new DocumentSet();
        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        /// <summary>
        /// The string is passed on as the new document's title, whereas in the Revit API
        /// NewProjectDocument takes the path of a template file to build the project from.
        /// </summary>
        public Document NewProjectDocument(string title)
        {
            var doc = new Document(this, title, false);
            Documents.Add(doc);
            return doc;
        }

        public Document OpenDocumentFile(string path)
        {
            var doc = Document.Open(this, path);
            Documents.Add(doc);
            return doc;
        }

        internal void RaiseFailuresProcessing(Document doc, FailuresAccessor accessor) =>
            FailuresProcessing?.Invoke(this, new FailuresProcessingEventArgs(accessor));
    }

    /// <summary>The application as OnStartup sees it.</summary>
    public class ControlledApplication
    {
        private readonly Application app;
        public ControlledApplication(Application app) { this.app = app; }
        public LanguageType Language => app.Language;
        public string VersionNumber => app.VersionNumber;
        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing
        {
            add => app.FailuresProcessing += value;
            remove => app.FailuresProcessing -= value;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class DocumentSet : System.Collections.IEnumerable
    {
        private readonly List<Document> items = new List<Document>();
        internal void Add(Document d) => items.Add(d);
        internal void Remove(Document d) => items.Remove(d);
        public int Size => items.Count;
        public System.Collections.IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }
}

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public CurveLoopsProfile NewCurveLoopsProfile(CurveArrArray profile) => new CurveLoopsProfile(profile);
    }
}
