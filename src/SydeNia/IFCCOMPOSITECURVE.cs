/*
 * Parses a composite curve line into its code, a list of segment reference strings and a trailing
 * value F_2. The segment references are read from between the positions returned for the second
 * '(' and the first ')'. F_2 is found from the last comma and the last ')' in the whole line. The
 * segment objects are left null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    class IFCCOMPOSITECURVE
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public List<string> IFCCOMPOSITECURVESEGMENT_1ST { get; set; }
        public List<IFCCOMPOSITECURVESEGMENT> IFCCOMPOSITECURVESEGMENT_1 { get; set; }
        public string F_2 { get; set; }

        public IFCCOMPOSITECURVE(string line)
        {
            IFCName = "IFCCOMPOSITECURVE";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            string line2 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, '(', 2) - 1).Trim();
            IFCCOMPOSITECURVESEGMENT_1ST = new List<string>();
            if (line2.Contains(","))
            {
                // Each comma-separated piece is trimmed, so "#3, #4" yields "#3" and "#4".
                IFCCOMPOSITECURVESEGMENT_1ST.AddRange(line2.Split(',').Select(a => a.Trim()).ToList());
            }
            else
            {
                // Without a comma the whole span becomes one entry, even when it is empty.
                IFCCOMPOSITECURVESEGMENT_1ST.Add(line2);
            }
            IFCCOMPOSITECURVESEGMENT_1 = null;

            // For a line ending in "(#3,#4),.F.);" the last ',' comes just before ".F." and the
            // last ')' just after it, so F_2 is ".F.".
            F_2 = line.Substring(line.LastIndexOf(',') + 1, line.LastIndexOf(')') - line.LastIndexOf(',') - 1).Trim();
        }
    }
}
