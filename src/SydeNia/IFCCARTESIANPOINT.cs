/*
 * Turns one text line into a point record: Kod is the text from the '#' position up to '=', and
 * the coordinates are whatever CustomIndex.Point returns for argument 1, held as a Revit XYZ.
 */
using Autodesk.Revit.DB;
using System;

namespace SydeNia
{
    class IFCCARTESIANPOINT
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public XYZ Point { get; set; }

        public IFCCARTESIANPOINT(string line)
        {
            IFCName = "IFCCARTESIANPOINT";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            Point = CustomIndex.Point(line, 1);
        }
    }
}
