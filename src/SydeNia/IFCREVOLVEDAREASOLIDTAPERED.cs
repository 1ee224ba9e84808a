/*
 * Reads one text record of a tapered revolved solid: its entry code, the text of its referenced
 * entries and a numeric angle. It follows the plain revolved solid's layout and adds a fifth
 * argument, the end profile, so the list is cut at the first '(', the first four commas and the
 * first ')'. Object-typed properties stay null until other code resolves the stored reference
 * text.
 */
using System;
using System.Linq;

namespace SydeNia
{
    class IFCREVOLVEDAREASOLIDTAPERED
    {
        public IFCREVOLVEDAREASOLIDTAPERED(string line)
        {
            // IFCName is fixed here rather than read from the line, so it holds this value
            // whatever type name the record carries.
            this.IFCName = "IFCREVOLVEDAREASOLIDTAPERED";
            this.Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // Both profile properties receive the same first-argument text; whichever code
            // resolves it decides which profile kind it really names.
            this.IFCCIRCLEPROFILEDEF_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            this.IFCCIRCLEPROFILEDEF_1 = null;
            this.IFCARBITRARYCLOSEDPROFILEDEF_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            this.IFCARBITRARYCLOSEDPROFILEDEF_1 = null;
            this.IFCAXIS2PLACEMENT3D_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            this.IFCAXIS2PLACEMENT3D_2 = null;
            this.IFCAXIS1PLACEMENT_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            this.IFCAXIS1PLACEMENT_3 = null;
            Double doubleTemp;
            // The fourth argument, between the third and fourth commas, is parsed with the
            // invariant culture; text that cannot be parsed gives 0 rather than an exception.
            Double.TryParse(line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ',', 4) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out doubleTemp);
            this.uhel_4 = doubleTemp;

            // The fifth argument spans from the fourth ',' to the first ')', so it must be the
            // last argument; it too is stored under both profile kinds.
            this.IFCCIRCLEPROFILEDEF_5ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 4) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 4) - 1).Trim();
            this.IFCCIRCLEPROFILEDEF_5 = null;
            this.IFCARBITRARYCLOSEDPROFILEDEF_5ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 4) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 4) - 1).Trim();
            this.IFCARBITRARYCLOSEDPROFILEDEF_5 = null;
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

        public String IFCCIRCLEPROFILEDEF_5ST { get; set; }
        public IFCCIRCLEPROFILEDEF IFCCIRCLEPROFILEDEF_5 { get; set; }
        public String IFCARBITRARYCLOSEDPROFILEDEF_5ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF IFCARBITRARYCLOSEDPROFILEDEF_5 { get; set; }
    }
}
