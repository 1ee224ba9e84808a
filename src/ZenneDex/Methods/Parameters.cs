using Autodesk.Revit.DB;

namespace ZenneDex.Methods
{
    public static class Parameters
    {
        /// <summary>
        /// The numeric value of an element id, as a long on every Revit version.
        /// </summary>
        public static long IntegerValue(this ElementId id)
        {
            return id.Value;
        }
    }
}
