/*
 * Turns one text line into a direction record: Kod is the text from the '#' position up to '=',
 * and Direction is whatever CustomIndex.Point returns for argument 2, not the argument 1 used for
 * points.
 */
using Autodesk.Revit.DB;
using System;

namespace SydeNia
{
    class IFCDIRECTION
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public XYZ Direction { get; set; }

        public IFCDIRECTION(string line)
        {
            IFCName = "IFCDIRECTION";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            Direction = CustomIndex.Point(line, 2);
        }
    }
}
