/*
 * Reads one text record of a 2D placement into its entry code and the text of its two referenced
 * entries, leaving the point and direction objects null for other code to attach.
 */
using System;

namespace SydeNia
{
    class IFCAXIS2PLACEMENT2D
    {
        public IFCAXIS2PLACEMENT2D(string line)
        {
            this.IFCName = "IFCAXIS2PLACEMENT2D";
            // Kod spans from the first '#' to just before the first '=', trimmed, so it keeps the
            // leading '#'.
            this.Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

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
