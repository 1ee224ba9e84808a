/*
 * Reads one text record of a tapered extruded solid into its entry code, the text of its
 * referenced entries and its numeric depth. The argument list is cut at the first '(', the first
 * four commas and the first ')', so no argument may contain a comma or parenthesis of its own.
 * Every object-typed property starts null. The constructor records only reference text, and each
 * profile reference is stored twice because the record alone does not tell which profile kind it
 * names.
 */
using System;
using System.Linq;

namespace SydeNia
{
    class IFCEXTRUDEDAREASOLIDTAPERED
    {
        public IFCEXTRUDEDAREASOLIDTAPERED(string line)
        {
            this.IFCName = "IFCEXTRUDEDAREASOLIDTAPERED";
            this.Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            this.IFCCIRCLEPROFILEDEF_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            this.IFCCIRCLEPROFILEDEF_1 = null;
            // This is the same substring as the line above: the profile text is offered under both
            // profile kinds, and whichever code resolves the references decides which one applies.
            this.IFCARBITRARYCLOSEDPROFILEDEF_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            this.IFCARBITRARYCLOSEDPROFILEDEF_1 = null;
            this.IFCAXIS2PLACEMENT3D_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            this.IFCAXIS2PLACEMENT3D_2 = null;
            this.IFCDIRECTION_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            this.IFCDIRECTION_3 = null;

            Double doubleTemp;
            // The fourth argument is parsed with the invariant culture, so '.' is the decimal
            // point whatever the machine settings; if parsing fails, TryParse leaves doubleTemp at
            // 0 and delka_4 becomes 0 without an error.
            Double.TryParse(line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ',', 4) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out doubleTemp);
            this.delka_4 = doubleTemp;

            // The fifth argument runs from the fourth ',' to the first ')' and is again stored
            // under both profile kinds.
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
        public String IFCDIRECTION_3ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_3 { get; set; }

        public double delka_4 { get; set; }

        public String IFCCIRCLEPROFILEDEF_5ST { get; set; }
        public IFCCIRCLEPROFILEDEF IFCCIRCLEPROFILEDEF_5 { get; set; }
        public String IFCARBITRARYCLOSEDPROFILEDEF_5ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF IFCARBITRARYCLOSEDPROFILEDEF_5 { get; set; }
    }
}
