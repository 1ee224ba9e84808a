/*
 * One solid read from the IFC file, as Helper.Create builds it: its item code, placement point
 * and basis, the revolution axis point (Line) and direction, the angle or length, the circle
 * centres and diameters, the polyline points and composite curves of both ends, the colour flag
 * and the transparency.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace SydeNia
{
    internal static partial class Helper
    {
        private partial class Volume
        {
            public Volume(string item, XYZ point, XYZ line, XYZ direction, List<XYZ> basis, double angle, XYZ point1, XYZ point2, double diameter1, double diameter2, List<XYZ> pointsB1, List<XYZ> pointsB2, List<CurveCL> curveList1, List<CurveCL> curveList2, bool color, double transparent)
            {
                Item = item;
                Point = point;
                Line = line;
                Direction = direction;
                Basis = basis;
                Angle = angle;
                Point1 = point1;
                Point2 = point2;
                Diameter1 = diameter1;
                Diameter2 = diameter2;
                PointsB1 = pointsB1;
                PointsB2 = pointsB2;
                CurveList1 = curveList1;
                CurveList2 = curveList2;
                Color = color;
                Transparent = transparent;
            }

            public XYZ Point { get; set; }
            public XYZ Line { get; set; }
            public XYZ Direction { get; set; }
            public List<XYZ> Basis { get; set; }
            public double Angle { get; set; }
            public XYZ Point1 { get; set; }
            public XYZ Point2 { get; set; }
            public double Diameter1 { get; set; }
            public double Diameter2 { get; set; }
            public List<XYZ> PointsB1 { get; set; }
            public List<XYZ> PointsB2 { get; set; }
            public List<CurveCL> CurveList1 { get; set; }
            public List<CurveCL> CurveList2 { get; set; }
            public bool Color { get; set; }
            public double Transparent { get; set; }
        }
    }
}
