/*
 * Reads one trimmed-curve record line into a circle reference kept as text, two trim values parsed
 * from their IFCPARAMETERVALUE(...) wrappers, and two flag fields.
 */
using System;
using System.Linq;

namespace SydeNia
{
    internal class IFCTRIMMEDCURVE
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCCIRCLE_1ST { get; set; }
        public IFCCIRCLE IFCCIRCLE_1 { get; set; }
        public double IFCPARAMETERVALUE_2 { get; set; }
        public double IFCPARAMETERVALUE_3 { get; set; }
        public string T_4 { get; set; }
        public string PARAMETER_5 { get; set; }
        public IFCTRIMMEDCURVE(string line)
        {
            IFCName = "IFCTRIMMEDCURVE";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            IFCCIRCLE_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCCIRCLE_1 = null;

            // The value starts 18 characters after the first "IFCPARAMETERVALUE(", the length of
            // that marker, and ends at the ')' counted 1; a value that fails to parse gives 0.
            double.TryParse(line.Substring(line.IndexOf("IFCPARAMETERVALUE(") + 18, CustomIndex.CustomIndexOf(line, ')', 1) - line.IndexOf("IFCPARAMETERVALUE(") - 18).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var IFCPARAMETERVALUE_DOUBLE_2);
            IFCPARAMETERVALUE_2 = IFCPARAMETERVALUE_DOUBLE_2;

            // The second value uses the last marker and the ')' counted 3, so
            // "(IFCPARAMETERVALUE(0.)),(IFCPARAMETERVALUE(90.))" gives 0 and 90.
            double.TryParse(line.Substring(line.LastIndexOf("IFCPARAMETERVALUE(") + 18, CustomIndex.CustomIndexOf(line, ')', 3) - line.LastIndexOf("IFCPARAMETERVALUE(") - 18).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var IFCPARAMETERVALUE_DOUBLE_3);
            IFCPARAMETERVALUE_3 = IFCPARAMETERVALUE_DOUBLE_3;
            T_4 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ',', 4) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim().Replace("'", "");
            // The last field runs from comma 4 to the final ')' in the line.
            PARAMETER_5 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 4) + 1, line.LastIndexOf(')') - CustomIndex.CustomIndexOf(line, ',', 4) - 1).Trim();
        }
    }
}
