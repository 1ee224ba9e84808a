/*
 * Parses a unit assignment line into its code and a list of unit reference strings, taken from
 * between the positions reported for the second '(' and the first ')'. That text is split on
 * commas with each part trimmed. IFCSIUNIT_1, the list of unit objects, is left null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    class IFCUNITASSIGNMENT
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public List<string> IFCSIUNIT_1ST { get; set; }
        public List<IFCSIUNIT> IFCSIUNIT_1 { get; set; }

        public IFCUNITASSIGNMENT(string line)
        {
            IFCName = "IFCUNITASSIGNMENT";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            string line2 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, '(', 2) - 1).Trim();
            IFCSIUNIT_1ST = new List<string>();
            if (line2.Contains(","))
            {
                // For "#10, #11,#12" this gives "#10", "#11" and "#12".
                IFCSIUNIT_1ST.AddRange(line2.Split(',').Select(a => a.Trim()).ToList());
            }
            else
            {
                // A single reference, or an empty span, becomes one entry.
                IFCSIUNIT_1ST.Add(line2);
            }
            IFCSIUNIT_1 = null;
        }
    }
}
