/*
 * Parses a unit line into its code and four trimmed text values, X to X4, each cut between
 * consecutive positions that CustomIndex.CustomIndexOf reports. The cuts run from '(' to the first
 * comma, then from comma to comma, then from the third comma to ')'. Nothing is converted, so the
 * values stay as raw text.
 */
using System;

namespace SydeNia
{
    class IFCSIUNIT
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string X { get; set; }
        public string X2 { get; set; }
        public string X3 { get; set; }
        public string X4 { get; set; }

        public IFCSIUNIT(string line)
        {
            IFCName = "IFCSIUNIT";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            X = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            X2 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            X3 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            // X4 ends at the ')' position, so with the third comma at 40 and ')' at 45 it takes
            // characters 41 to 44.
            X4 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim();
        }
    }
}
