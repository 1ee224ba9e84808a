/*
 * One part of a composite profile: a polyline point list, or a trimmed circle arc (PartCircle).
 * Helper.Create turns point lists into lines and PartCircles into arcs.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace SydeNia
{
    internal class CurveCL
    {
        public CurveCL(List<XYZ> points, PartCircle partCircle)
        {
            Points = points;
            PartCircle = partCircle;
        }

        public List<XYZ> Points { get; set; }
        public PartCircle PartCircle { get; set; }
    }

    /// <summary>
    /// An arc of a circle: centre, diameter (IFCCIRCLE keeps twice the radius) and the start and
    /// end angles in degrees from the trimming parameters.
    /// </summary>
    internal class PartCircle
    {
        public PartCircle(XYZ point, double diameter, double angle1, double angle2)
        {
            Point = point;
            Diameter = diameter;
            Angle1 = angle1;
            Angle2 = angle2;
        }

        public XYZ Point { get; set; }
        public double Diameter { get; set; }
        public double Angle1 { get; set; }
        public double Angle2 { get; set; }
    }
}
