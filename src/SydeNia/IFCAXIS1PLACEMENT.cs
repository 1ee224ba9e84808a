/*
 * Reads one text record of an axis placement and keeps its entry code and the text of its two
 * referenced entries; the object-typed properties start null and are left for other code to set.
 */
using System;

namespace SydeNia
{
    class IFCAXIS1PLACEMENT
    {
        public IFCAXIS1PLACEMENT(string line)
        {
            this.IFCName = "IFCAXIS1PLACEMENT";
            this.Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // The arguments are split at the first ',' and end at the first ')', so each one must
            // be a bare reference without commas or parentheses of its own.
            this.IFCCARTESIANPOINT_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            this.IFCCARTESIANPOINT_1 = null;
            this.IFCDIRECTION_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            this.IFCDIRECTION_2 = null;
        }

        public String Kod { get; set; }
        public String IFCName { get; set; }
        public String IFCCARTESIANPOINT_1ST { get; set; }
        public IFCCARTESIANPOINT IFCCARTESIANPOINT_1 { get; set; }
        public String IFCDIRECTION_2ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_2 { get; set; }
    }
}
