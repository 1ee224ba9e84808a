/*
 * Reads one polyline text record into its entry code and the list of referenced point entries,
 * leaving the point objects null for other code to fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    class IFCPOLYLINE
    {
        public IFCPOLYLINE(string line)
        {
            this.IFCName = "IFCPOLYLINE";
            this.Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // The point list is the text inside the second '(' up to the first ')'. Each entry is
            // trimmed, so "#1, #2" gives "#1" and "#2". An empty list yields one empty string.
            String help = line.Substring(CustomIndex.CustomIndexOf(line, '(', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, '(', 2) - 1).Trim();
            this.IFCCARTESIANPOINT_1ST = new List<string>();
            if (help.Contains(","))
                this.IFCCARTESIANPOINT_1ST.AddRange(help.Split(',').Select(a => a.Trim()).ToList());
            else
                this.IFCCARTESIANPOINT_1ST.Add(help);

            this.IFCCARTESIANPOINT_1 = null;
        }

        public String Kod { get; set; }
        public String IFCName { get; set; }
        public List<IFCCARTESIANPOINT> IFCCARTESIANPOINT_1 { get; set; }
        public List<String> IFCCARTESIANPOINT_1ST { get; set; }
    }
}
