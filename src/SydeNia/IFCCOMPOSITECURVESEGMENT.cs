/*
 * Parses a composite curve segment line into three trimmed text values, cut at the positions
 * CustomIndex.CustomIndexOf reports for '(', the first two commas and ')'. The third value is
 * stored twice, as IFCTRIMMEDCURVE_3ST and IFCPOLYLINE_3ST, and both matching object properties
 * are set to null.
 */
using System;

namespace SydeNia
{
    class IFCCOMPOSITECURVESEGMENT
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string Continuous_1 { get; set; }
        public string T_2 { get; set; }
        public string IFCTRIMMEDCURVE_3ST { get; set; }
        public IFCTRIMMEDCURVE IFCTRIMMEDCURVE_3 { get; set; }
        public string IFCPOLYLINE_3ST { get; set; }
        public IFCPOLYLINE IFCPOLYLINE_3 { get; set; }

        public IFCCOMPOSITECURVESEGMENT(string line)
        {
            IFCName = "IFCCOMPOSITECURVESEGMENT";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // The length is the comma position minus the '(' position minus one. With '(' at 20
            // and ',' at 24, characters 21 to 23 are taken and neither delimiter is included.
            Continuous_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            // Continuous_1 and T_2 share the first comma position as their common boundary.
            T_2 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            IFCTRIMMEDCURVE_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            IFCTRIMMEDCURVE_3 = null;
            IFCPOLYLINE_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            IFCPOLYLINE_3 = null;
        }
    }
}
