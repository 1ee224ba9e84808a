/*
 * Parses one text line describing an arbitrary closed profile into string fields, cutting it at
 * the positions CustomIndex.CustomIndexOf reports for '#', '=', '(', the first two commas and ')'.
 * Each value is the trimmed text between two such positions. The curve reference is kept only as
 * text, and both curve object properties are set to null by the constructor.
 */
using System;

namespace SydeNia
{
    class IFCARBITRARYCLOSEDPROFILEDEF
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string Area_1 { get; set; }
        public string Jmeno_2 { get; set; }
        public IFCPOLYLINE IFCPOLYLINE_3 { get; set; }
        public string IFCPOLYLINE_3ST { get; set; }
        public IFCCOMPOSITECURVE IFCCOMPOSITECURVE_3 { get; set; }
        public string IFCCOMPOSITECURVE_3ST { get; set; }

        public IFCARBITRARYCLOSEDPROFILEDEF(string line)
        {
            IFCName = "IFCARBITRARYCLOSEDPROFILEDEF";
            // The span starts at the '#' position, so Kod keeps that character, and it stops just
            // before the '=' position.
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            Area_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            Jmeno_2 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            // IFCPOLYLINE_3ST and IFCCOMPOSITECURVE_3ST receive identical text, taken from just
            // after the second comma's position up to the ')' position.
            IFCPOLYLINE_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            IFCPOLYLINE_3 = null;
            IFCCOMPOSITECURVE_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            IFCCOMPOSITECURVE_3 = null;
        }
    }
}
