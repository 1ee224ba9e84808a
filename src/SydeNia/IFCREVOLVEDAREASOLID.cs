/*
 * Reads one text record of a revolved solid into its entry code, the text of its three referenced
 * entries and its numeric angle, leaving all object-typed properties null for other code to
 * resolve. The first argument is kept under both profile kinds because the record does not say
 * which kind it names.
 */
using System;
using System.Linq;

namespace SydeNia
{
    class IFCREVOLVEDAREASOLID
    {
        public IFCREVOLVEDAREASOLID(string line)
        {
            this.IFCName = "IFCREVOLVEDAREASOLID";
            this.Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // Arguments are cut at the first '(', the first three commas and the first ')', so
            // none of them may contain a comma or parenthesis of its own.
            this.IFCCIRCLEPROFILEDEF_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            this.IFCCIRCLEPROFILEDEF_1 = null;
            this.IFCARBITRARYCLOSEDPROFILEDEF_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            this.IFCARBITRARYCLOSEDPROFILEDEF_1 = null;
            this.IFCAXIS2PLACEMENT3D_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            this.IFCAXIS2PLACEMENT3D_2 = null;
            this.IFCAXIS1PLACEMENT_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            this.IFCAXIS1PLACEMENT_3 = null;
            Double doubleTemp;
            // The last argument is parsed with the invariant culture, so '.' is the decimal point;
            // text that fails to parse silently leaves uhel_4 at 0.
            Double.TryParse(line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out doubleTemp);
            this.uhel_4 = doubleTemp;
        }

        public String Kod { get; set; }
        public String IFCName { get; set; }
        public String IFCCIRCLEPROFILEDEF_1ST { get; set; }
        public IFCCIRCLEPROFILEDEF IFCCIRCLEPROFILEDEF_1 { get; set; }
        public String IFCARBITRARYCLOSEDPROFILEDEF_1ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF IFCARBITRARYCLOSEDPROFILEDEF_1 { get; set; }
        public String IFCAXIS2PLACEMENT3D_2ST { get; set; }
        public IFCAXIS2PLACEMENT3D IFCAXIS2PLACEMENT3D_2 { get; set; }
        public String IFCAXIS1PLACEMENT_3ST { get; set; }
        public IFCAXIS1PLACEMENT IFCAXIS1PLACEMENT_3 { get; set; }

        public double uhel_4 { get; set; }
    }
}
