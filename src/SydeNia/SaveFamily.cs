/*
 * Runs as a Revit command on project documents: it shows a localized notice, asks the user for an
 * IFC file, and passes that file with the current application and document objects to
 * Helper.CreateFamily with progress display enabled. App.FailureHandling.FailEnable is switched on
 * only for that call. It is switched off again whether the call returns or throws. Cancelling at
 * any step returns Cancelled, and exceptions become a Failed result.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace SydeNia
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for this command, so any model changes must be
    /// wrapped by the code it calls.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class SaveFamily : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uIApplication = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application application = uIApplication.Application;
            UIDocument uIDocument = uIApplication.ActiveUIDocument;
            Document document = uIApplication.ActiveUIDocument.Document;
            try
            {
                // Family documents are rejected before any dialog appears.
                if (document.IsFamilyDocument)
                {
                    return Result.Cancelled;
                }
                string text = ""; string ed = "";
                // Entries 10 and 12 of the table chosen by App.Lang give the notice text and its
                // caption; any other language falls back to English.
                if (App.Lang == LanguageType.Czech)
                {
                    text = Language.LangCZ[10]; ed = Language.LangCZ[12];
                }
                else if (App.Lang == LanguageType.Russian)
                {
                    text = Language.LangRU[10]; ed = Language.LangRU[12];
                }
                else if (App.Lang == LanguageType.German)
                {
                    text = Language.LangDE[10]; ed = Language.LangDE[12];
                }
                else
                {
                    text = Language.LangEN[10]; ed = Language.LangEN[12];
                }
                System.Windows.Forms.MessageBox.Show(text, ed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "IFC Files (*.ifc)|*.ifc";
                // Closing or cancelling the file dialog ends the command without creating
                // anything.
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return Result.Cancelled;
                }
                App.FailureHandling.FailEnable = true;
                Helper.CreateFamily(openFileDialog.FileName, uIApplication, uIDocument, document, application, hasProgress: true);
                App.FailureHandling.FailEnable = false;
            }
            catch (System.Exception e)
            {
                // Clearing the flag here too keeps an exception from leaving failure handling
                // enabled for later operations.
                App.FailureHandling.FailEnable = false;
                // Revit shows this message to the user when the command returns Failed.
                message = e.Message;
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
