/*
 * Parses coordinate text into Revit XYZ points and builds family geometry: a sweep or swept blend
 * from profile loops, plus model lines and circles. Point cuts numbers out of the text between
 * parentheses and commas, finding delimiters with CustomIndexOf, and can convert millimetres to
 * feet scaled by CustomIndex.Jednotky. Create fills one or two sets of profile loops from point
 * lists, curve lists and circle centres and counts how many sources it got. With more than one it
 * makes a swept blend; otherwise it makes a sweep, then moves, mirrors and possibly rotates it.
 * CreateModelLine and CreateModelCircle add model curves to family or project documents, with
 * FixVector adjusting the circle's axes first.
 */
using Autodesk.Revit.DB;
using ZenneDex.Methods;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Media3D;

namespace SydeNia
{
    internal static partial class Helper
    {
        /* Ostatní */
        static public XYZ Point(string line, int verze)
        {
            // Coordinates start at 0, so any part that cannot be cut out or parsed stays 0. For
            // "A(B(100, 200., 50))" X is the text after the second '(' up to the first ','
            // ("100"). Y lies between the two commas ("200." becomes "200.0"). Z runs from the
            // second comma to the first ')' ("50").
            double pX = 0;
            double pY = 0;
            double pZ = 0;
            string x, y, z;
            // The nested tries read as many values as the text holds. A Substring exception at one
            // level falls back to a shorter form: "(x, y)" takes Y up to ')', and "(x)" takes X up
            // to ')'.
            try
            {
                // 1 nalezení souřadnice X
                x = line.Substring(CustomIndexOf(line, '(', 2) + 1, CustomIndexOf(line, ',', 1) - CustomIndexOf(line, '(', 2) - 1).Trim();
                // Turns a value such as "3." into "3.0" before parsing; the same step is repeated
                // for each coordinate below.
                if (x.EndsWith(".")) { x = x + "0"; }
                // Invariant culture makes '.' the decimal separator whatever the system locale; a
                // failed TryParse sets pX to 0.
                Double.TryParse(x, NumberStyles.Any, CultureInfo.InvariantCulture, out pX);
                // 2 nalezení souřadnice Y
                try
                {
                    y = line.Substring(CustomIndexOf(line, ',', 1) + 1, CustomIndexOf(line, ',', 2) - CustomIndexOf(line, ',', 1) - 1).Trim();
                    if (y.EndsWith(".")) { y = y + "0"; }
                    Double.TryParse(y, NumberStyles.Any, CultureInfo.InvariantCulture, out pY);
                    // 3 nalezení souřadnice Z
                    try
                    {
                        z = line.Substring(CustomIndexOf(line, ',', 2) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, ',', 2) - 1).Trim();
                        if (z.EndsWith(".")) { z = z + "0"; }
                        Double.TryParse(z, NumberStyles.Any, CultureInfo.InvariantCulture, out pZ);
                    }
                    catch { }
                }
                catch
                {
                    // Reached when there is no second comma: Y is read up to the first ')' and Z
                    // stays 0.
                    try
                    {
                        y = line.Substring(CustomIndexOf(line, ',', 1) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, ',', 1) - 1).Trim();
                        if (y.EndsWith(".")) { y = y + "0"; }
                        Double.TryParse(y, NumberStyles.Any, CultureInfo.InvariantCulture, out pY);
                    }
                    catch { }
                }
            }
            catch
            {
                try
                {
                    // Reached when the X part cannot be cut up to a comma: X is read up to the
                    // first ')', and Y and Z stay 0.
                    x = line.Substring(CustomIndexOf(line, '(', 2) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, '(', 2) - 1).Trim();
                    if (x.EndsWith(".")) { x = x + "0"; }
                    Double.TryParse(x, NumberStyles.Any, CultureInfo.InvariantCulture, out pX);
                }
                catch { }
            }
            // With verze 1 the values are millimetres: dividing by 304.8 gives feet, and the
            // result is scaled by CustomIndex.Jednotky, e.g. 304.8 with Jednotky 1 gives 1.0. Any
            // other verze returns the numbers unchanged.
            if (verze == 1)
            {
                return new XYZ(pX / 304.8 * CustomIndex.Jednotky, pY / 304.8 * CustomIndex.Jednotky, pZ / 304.8 * CustomIndex.Jednotky);
            }
            else
            {
                return new XYZ(pX, pY, pZ);
            }
        }
        /// <summary>
        /// Holds a name with a text value and a numeric value.
        /// </summary>
        private class ParametrEdit
        {
            public string Jmeno { get; set; }
            public string HodnotaS { get; set; }
            public double HodnotaD { get; set; }
        }
        /// <summary>
        /// Returns the index of the position-th occurrence of toFind, or -1 if there are fewer. For
        /// ("a(b(c", '(', 2) the loop finds 1, then 3, and returns 3. A position of 0 or less
        /// returns -1.
        /// </summary>
        static public int CustomIndexOf(string source, char toFind, int position)
        {
            // Starting at -1 makes the first search begin at index 0; each later search starts
            // just after the previous hit.
            int j = -1;
            for (int i = 0; i < position; i++)
            {
                j = source.IndexOf(toFind, j + 1);
                if (j == -1) { break; }
            }
            return j;
        }
        private partial class Volume
        {
            public string Item { get; set; }
        }

        /// <summary>
        /// Builds one solid in a family document and returns its id. angle is the arc sweep in
        /// degrees when lineS is given; otherwise it sets the straight path length as
        /// angle*1000/304.8*Jednotky. Profile loops go to curveArr1 (points1, curveList1,
        /// bottomCenter1) and curveArr2 (points2, curveList2, bottomCenter2). color assigns fixed
        /// material ids and links transparency to a family parameter.
        /// </summary>
        public static ElementId Create(Document famDoc, List<XYZ> basis, XYZ lineS, XYZ direction, double angle, XYZ point, XYZ bottomCenter1, XYZ bottomCenter2, double diameter1, double diameter2, List<XYZ> points1, List<XYZ> points2, List<CurveCL> curveList1, List<CurveCL> curveList2, bool color, double transparent)
        {
            CurveArrArray cArrArLoop = new CurveArrArray();
            CurveArray cArrLoop = new CurveArray();
            cArrArLoop.Append(cArrLoop);

            // plane and plane2 share the origin point and have opposite normals from
            // basis[1]×basis[0]; plane2 becomes the sketch plane of the path.
            Plane plane = Plane.CreateByNormalAndOrigin(basis[1].CrossProduct(basis[0]), point);
            Plane plane2 = Plane.CreateByNormalAndOrigin(-basis[1].CrossProduct(basis[0]), point);
            Line line = Line.CreateUnbound(point, plane.Normal);

            Arc arc = null;

            if (lineS != null)
            {
                // The normal line through point is offset by -lineS.X with basis[0] as reference;
                // the offset line's origin is the arc centre, and the radius is its distance back
                // to point.
                Line line2 = line.CreateOffset(-lineS.X, basis[0]) as Line;
                Plane pl3 = Plane.CreateByNormalAndOrigin(-basis[1].CrossProduct(basis[0]), line2.Origin);
                try
                {
                    // Arc from 0 to angle degrees in radians, with -basis[1] and basis[0] as axes.
                    // If Arc.Create throws, the fallback uses pl3 and runs from 90° to angle+90°,
                    // e.g. angle 45 gives π/2 to 3π/4.
                    arc = Arc.Create(line2.Origin, point.DistanceTo(line2.Origin), 0, angle * Math.PI / 180, -basis[1].Normalize(), basis[0].Normalize());
                }
                catch { arc = Arc.Create(pl3, point.DistanceTo(line2.Origin), Math.PI / 2, (angle + 90) * Math.PI / 180); }
            }
            // Straight path from point along basis[0]. With angle 2 and Jednotky 1 it is bound to
            // 2000/304.8 ≈ 6.56 feet; it is the path whenever no arc was made.
            Line line3 = Line.CreateUnbound(point, basis[0]);
            line3.MakeBound(0, angle * 1000 / 304.8 * CustomIndex.Jednotky);


            // Start angle in degrees of the last PartCircle arc; the bottom circles later start
            // their halves at this angle, or at 0 if no arc was read.
            double poc = 0;

            CurveArrArray curveArr1 = new CurveArrArray();
            CurveArrArray curveArr2 = new CurveArrArray();



            // Counts the profile sources that were supplied (point lists, curve lists, circle
            // centres); more than one selects a swept blend instead of a sweep.
            int krok = 0;


            // pos is the distance the finished sweep is moved along the path direction, zmena is
            // the start of that move in profile coordinates, and mirror asks for a mirror about z
            // = 0.
            double pos = 0;
            XYZ zmena = new XYZ();
            bool mirror = false;

            if (points1 != null)
            {
                CurveArray Row = new CurveArray();
                curveArr1.Append(Row);

                for (int i = 0; i < points1.Count; i++)
                {
                    Line Line;

                    // direction picks how 3D points are flattened into z = 0: ±Z keeps (X, Y), +X
                    // uses (Z, Y), +Y uses (Z, X). +X and +Y also redirect line3 along that axis.
                    // pos comes from points1[0] on the axis (negated for -Z), and -Z and +X set
                    // mirror. Any other direction adds no lines.
                    if (direction.IsAlmostEqualTo(new XYZ(0, 0, 1)))
                    {
                        pos = points1[0].Z;
                        zmena = new XYZ(points1[0].X, points1[0].Y, 0);
                        // Each point is joined to the next and the last back to the first, closing
                        // the loop: three points give edges 0-1, 1-2 and 2-0.
                        if (i != points1.Count - 1) { Line = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[i + 1].X, points1[i + 1].Y, 0)); }
                        else { Line = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[0].X, points1[0].Y, 0)); }
                        Row.Append(Line);
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                    {
                        mirror = true;
                        pos = -points1[0].Z;
                        zmena = new XYZ(points1[0].X, points1[0].Y, 0);
                        if (i != points1.Count - 1) { Line = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[i + 1].X, points1[i + 1].Y, 0)); }
                        else { Line = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[0].X, points1[0].Y, 0)); }
                        Row.Append(Line);
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(1, 0, 0)))
                    {
                        mirror = true;
                        // line3 is rebuilt with the same length along +X on each pass, so the path
                        // follows the profile's normal axis.
                        line3 = Line.CreateUnbound(point, new XYZ(1, 0, 0));
                        line3.MakeBound(0, angle * 1000 / 304.8 * CustomIndex.Jednotky);
                        pos = points1[0].X;
                        zmena = new XYZ(points1[0].Z, points1[0].Y, 0);
                        if (i != points1.Count - 1) { Line = Line.CreateBound(new XYZ(points1[i].Z, points1[i].Y, 0), new XYZ(points1[i + 1].Z, points1[i + 1].Y, 0)); }
                        else { Line = Line.CreateBound(new XYZ(points1[i].Z, points1[i].Y, 0), new XYZ(points1[0].Z, points1[0].Y, 0)); }
                        Row.Append(Line);
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(0, 1, 0)))
                    {
                        line3 = Line.CreateUnbound(point, new XYZ(0, 1, 0));
                        line3.MakeBound(0, angle * 1000 / 304.8 * CustomIndex.Jednotky);
                        pos = points1[0].Y;
                        zmena = new XYZ(points1[0].Z, points1[0].X, 0);
                        if (i != points1.Count - 1) { Line = Line.CreateBound(new XYZ(points1[i].Z, points1[i].X, 0), new XYZ(points1[i + 1].Z, points1[i + 1].X, 0)); }
                        else { Line = Line.CreateBound(new XYZ(points1[i].Z, points1[i].X, 0), new XYZ(points1[0].Z, points1[0].X, 0)); }
                        Row.Append(Line);
                    }
                }
                krok += 1;
            }
            // The second point list is used in 3D as given, without flattening, and closed the
            // same way.
            if (points2 != null)
            {
                CurveArray Row2 = new CurveArray();
                curveArr2.Append(Row2);

                for (int i = 0; i < points2.Count; i++)
                {
                    Line Line;
                    if (i != points2.Count - 1) { Line = Line.CreateBound(points2[i], points2[i + 1]); }
                    else { Line = Line.CreateBound(points2[i], points2[0]); }
                    Row2.Append(Line);
                }
                krok += 1;
            }

            // Curve items go into one new loop array in curveArr1. Items with more than two points
            // form a closed polygon; otherwise the first two points form one segment. Items
            // without points but with a PartCircle add an arc.
            if (curveList1 != null)
            {
                CurveArray Row = new CurveArray();
                curveArr1.Append(Row);
                foreach (var item in curveList1)

                {
                    if (item.Points != null)
                    {
                        if (item.Points.Count > 2)
                        {
                            for (int i = 0; i < item.Points.Count; i++)
                            {
                                Line Line;
                                if (i != item.Points.Count - 1) { Line = Line.CreateBound(item.Points[i], item.Points[i + 1]); }
                                else { Line = Line.CreateBound(item.Points[i], item.Points[0]); }
                                Row.Append(Line);
                            }
                        }
                        else
                        {
                            Line Line = Line.CreateBound(item.Points[0], item.Points[1]);
                            Row.Append(Line);
                        }

                    }
                    else if (item.PartCircle != null)
                    {
                        // The arc lies in a horizontal plane at PartCircle.Point. Its radius is
                        // Diameter/304.8*Jednotky/2, so Diameter 609.6 with Jednotky 1 gives 1
                        // foot.
                        Plane plane1 = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, item.PartCircle.Point);
                        // An end angle below the start is reflected above it, e.g. Angle1 90 and
                        // Angle2 30 give Angle2 150. The adjusted value is written back into the
                        // item.
                        if (item.PartCircle.Angle2 < item.PartCircle.Angle1)
                        {
                            item.PartCircle.Angle2 = item.PartCircle.Angle1 + (item.PartCircle.Angle1 - item.PartCircle.Angle2);
                        }
                        poc = item.PartCircle.Angle1;
                        Arc Arc = Arc.Create(plane1, item.PartCircle.Diameter / 304.8 * CustomIndex.Jednotky / 2, item.PartCircle.Angle1 * Math.PI / 180, item.PartCircle.Angle2 * Math.PI / 180);

                        Row.Append(Arc);
                    }

                }
                krok += 1;
            }
            // Same handling as curveList1, but the loop goes to curveArr2 for the second profile
            // of a blend.
            if (curveList2 != null)
            {
                CurveArray Row2 = new CurveArray();
                curveArr2.Append(Row2);
                foreach (var item in curveList2)
                {
                    if (item.Points != null)
                    {
                        if (item.Points.Count > 2)
                        {
                            for (int i = 0; i < item.Points.Count; i++)
                            {
                                Line Line;
                                if (i != item.Points.Count - 1) { Line = Line.CreateBound(item.Points[i], item.Points[i + 1]); }
                                else { Line = Line.CreateBound(item.Points[i], item.Points[0]); }
                                Row2.Append(Line);
                            }
                        }
                        else
                        {
                            Line Line = Line.CreateBound(item.Points[0], item.Points[1]);
                            Row2.Append(Line);
                        }
                    }
                    else if (item.PartCircle != null)
                    {
                        Plane plane1 = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, item.PartCircle.Point);
                        if (item.PartCircle.Angle2 < item.PartCircle.Angle1)
                        {
                            item.PartCircle.Angle2 = item.PartCircle.Angle1 + (item.PartCircle.Angle1 - item.PartCircle.Angle2);
                        }
                        poc = item.PartCircle.Angle1;
                        Arc Arc = Arc.Create(plane1, item.PartCircle.Diameter / 304.8 * CustomIndex.Jednotky / 2, item.PartCircle.Angle1 * Math.PI / 180, item.PartCircle.Angle2 * Math.PI / 180);
                        Row2.Append(Arc);

                    }
                }
                krok += 1;
            }


            // A full circle about bottomCenter1 is added as two half arcs from poc to poc+180 and
            // poc+180 to poc+360 degrees, e.g. poc 30 gives 30–210 and 210–390. Its radius is
            // diameter1*1000/304.8*Jednotky, so 0.3048 gives 1 foot.
            if (bottomCenter1 != null)
            {

                Plane plane1 = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, bottomCenter1);
                Arc Arc1 = Arc.Create(plane1, diameter1 * 1000 / 304.8 * CustomIndex.Jednotky, poc * Math.PI / 180, (poc + 180) * Math.PI / 180);
                Arc Arc2 = Arc.Create(plane1, diameter1 * 1000 / 304.8 * CustomIndex.Jednotky, (poc + 180) * Math.PI / 180, (poc + 360) * Math.PI / 180);
                CurveArray cCYlin = new CurveArray();
                cCYlin.Append(Arc1);
                cCYlin.Append(Arc2);
                curveArr1.Append(cCYlin);
                krok += 1;
            }
            // Same circle around bottomCenter2, added to the second profile.
            if (bottomCenter2 != null)
            {
                Plane plane1 = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, bottomCenter2);
                Arc Arc1 = Arc.Create(plane1, diameter2 * 1000 / 304.8 * CustomIndex.Jednotky, poc * Math.PI / 180, (poc + 180) * Math.PI / 180);
                Arc Arc2 = Arc.Create(plane1, diameter2 * 1000 / 304.8 * CustomIndex.Jednotky, (poc + 180) * Math.PI / 180, (poc + 360) * Math.PI / 180);
                CurveArray cCYlin = new CurveArray();
                cCYlin.Append(Arc1);
                cCYlin.Append(Arc2);
                curveArr2.Append(cCYlin);
                krok += 1;
            }
            // Path for the single-profile sweep: the arc if one was made, otherwise line3.
            CurveArray p = new CurveArray();
            if (arc != null)
            {
                p.Append(arc);
            }
            else
            {
                p.Append(line3);
            }
            // Both profiles are created from their loop arrays, even when one array has no loops.
            SweepProfile profile = famDoc.Application.Create.NewCurveLoopsProfile(curveArr1);
            SweepProfile profile2 = famDoc.Application.Create.NewCurveLoopsProfile(curveArr2);

            // More than one source: a swept blend runs from profile to profile2 along the arc
            // (when lineS was given) or along line3, sketched on plane2.
            if (krok > 1)
            {
                SweptBlend SweptBlend = null;
                if (lineS != null)
                {
                    SweptBlend = famDoc.FamilyCreate.NewSweptBlend(true, arc, SketchPlane.Create(famDoc, plane2), profile, profile2);
                }
                else
                {
                    SweptBlend = famDoc.FamilyCreate.NewSweptBlend(true, line3, SketchPlane.Create(famDoc, plane2), profile, profile2);
                }
                // Material parameters are set to fixed element ids only where the element has
                // them. Transparency is tied to the family parameter whose id is 1287207, if the
                // family has it.
                if (color == true)
                {
                    if (SweptBlend.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.MATERIAL_ID_PARAM) != null)
                    {
                        SweptBlend.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.MATERIAL_ID_PARAM).Set(new ElementId(1275958));
                    }
                    if (SweptBlend.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.FAMILY_MATERIAL_PARAM) != null)
                    {
                        SweptBlend.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.FAMILY_MATERIAL_PARAM).Set(new ElementId(1275955));
                    }
                    var familyParameter = famDoc.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => a.Id.IntegerValue() == 1287207);
                    if (familyParameter != null)
                    {
                        famDoc.FamilyManager.AssociateElementParameterToFamilyParameter(SweptBlend.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.ALL_MODEL_TRANSPARENCY), familyParameter);
                    }
                }
                return SweptBlend.Id;
            }

            else
            {
                // One source: a sweep of profile along p on plane2, with the profile at the path
                // start.
                Sweep Sweep = famDoc.FamilyCreate.NewSweep(true, p, SketchPlane.Create(famDoc, plane2), profile, 0, ProfilePlaneLocation.Start);

                if (color == true)
                {
                    if (Sweep.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.MATERIAL_ID_PARAM) != null)
                    {
                        Sweep.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.MATERIAL_ID_PARAM).Set(new ElementId(1275958));
                    }
                    if (Sweep.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.FAMILY_MATERIAL_PARAM) != null)
                    {
                        Sweep.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.FAMILY_MATERIAL_PARAM).Set(new ElementId(1275955));
                    }
                    var familyParameter = famDoc.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => a.Id.IntegerValue() == 1287207);
                    if (familyParameter != null)
                    {
                        famDoc.FamilyManager.AssociateElementParameterToFamilyParameter(Sweep.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.ALL_MODEL_TRANSPARENCY), familyParameter);
                    }
                }
                // Moves the sweep by pos along line3's unit direction. A negative pos reverses the
                // direction and uses -pos as the length, so pos -5 moves 5 units along -Direction.
                // The move vector is the bound end minus zmena.
                if (pos != 0)
                {
                    if (pos < 0)
                    {
                        Line lineMove = Line.CreateUnbound(zmena, -line3.Direction);
                        lineMove.MakeBound(0, -pos);
                        XYZ addVector2 = lineMove.GetEndPoint(1);
                        ElementTransformUtils.MoveElement(famDoc, Sweep.Id, addVector2 - zmena);
                    }
                    else
                    {
                        Line lineMove = Line.CreateUnbound(zmena, line3.Direction);
                        lineMove.MakeBound(0, pos);
                        XYZ addVector2 = lineMove.GetEndPoint(1);
                        ElementTransformUtils.MoveElement(famDoc, Sweep.Id, addVector2 - zmena);
                    }
                }
                if (mirror == true)
                {
                    // Mirrors the sweep itself, not a copy, about the horizontal plane through the
                    // origin.
                    ElementTransformUtils.MirrorElements(famDoc, new List<ElementId>() { Sweep.Id }, Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), new XYZ()), false);
                }
                // If the path sketch plane's normal is opposite to the profile plane's
                // Normal×XVec, the sweep is turned 180° about the line through point along
                // basis[0]. Any exception leaves the sweep as it is.
                try
                {
                    Plane plane2P = Sweep.PathSketch.SketchPlane.GetPlane();

                    Plane plane3P = Sweep.ProfileSketch.SketchPlane.GetPlane();
                    XYZ normal = plane3P.Normal.CrossProduct(plane3P.XVec);
                    if (plane2P.Normal.IsAlmostEqualTo(-normal))
                    {
                        ElementTransformUtils.RotateElement(famDoc, Sweep.Id, Line.CreateUnbound(point, basis[0]), Math.PI);
                    }
                }
                catch { }

                return Sweep.Id;
            }

        }
        /// <summary>
        /// Draws a model line from p1 to p2 and returns it, or null when the segment is 0.1 mm or
        /// shorter (feet × 304.8 gives mm).
        /// </summary>
        private static ModelCurve CreateModelLine(Document doc, XYZ p1, XYZ p2)
        {
            if (p1.DistanceTo(p2) * 304.8 > 0.1)
            {
                Line line = Line.CreateBound(p1, p2);
                // The XVec of a plane normal to the line is perpendicular to the line. Used as a
                // normal through p1, it gives a sketch plane that contains the line.
                Plane plane = Plane.CreateByNormalAndOrigin(Plane.CreateByNormalAndOrigin(line.Direction, p1).XVec, p1);
                SketchPlane skplane = SketchPlane.Create(doc, plane);
                // Family documents need FamilyCreate, project documents Create. Both branches set
                // the pen parameter to a fixed element id and clear the reference-line flag where
                // those parameters exist.
                if (doc.IsFamilyDocument)
                {
                    ModelCurve mcurve = doc.FamilyCreate.NewModelCurve(line, skplane);
                    if (mcurve.get_Parameter(BuiltInParameter.LINE_PEN_PARAM) != null) { mcurve.get_Parameter(BuiltInParameter.LINE_PEN_PARAM).Set(new ElementId(649206)); };
                    if (mcurve.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE) != null) { mcurve.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE).Set(0); };
                    return mcurve;
                }
                else
                {
                    ModelCurve mcurve = doc.Create.NewModelCurve(line, skplane);
                    if (mcurve.get_Parameter(BuiltInParameter.LINE_PEN_PARAM) != null) { mcurve.get_Parameter(BuiltInParameter.LINE_PEN_PARAM).Set(new ElementId(649206)); };
                    if (mcurve.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE) != null) { mcurve.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE).Set(0); };
                    return mcurve;
                }
            }
            return null;
        }
        /// <summary>
        /// Draws a full model circle centred on center, in the plane whose normal is xAxis. The
        /// radius is radius/304.8/2*1000*Jednotky, so 0.6096 with Jednotky 1 gives 1 foot. Circles
        /// of 0.001 feet or less, and any exception, return null.
        /// </summary>
        private static ModelCurve CreateModelCircle(Document doc, XYZ center, XYZ xAxis, XYZ yAxis, double radius)
        {
            if (radius / 304.8 / 2 * 1000 * CustomIndex.Jednotky > 0.001)
            {
                try
                {
                    xAxis = FixVector(xAxis);
                    yAxis = FixVector(yAxis);
                    Plane plane2 = Plane.CreateByNormalAndOrigin(xAxis.CrossProduct(yAxis), center);
                    Plane plane = Plane.CreateByNormalAndOrigin(xAxis, center);
                    // One arc from 0 to 2π makes the closed circle.
                    Arc circle = Arc.Create(plane, radius / 304.8 / 2 * 1000 * CustomIndex.Jednotky, 0, 2 * Math.PI);
                    SketchPlane skplane = SketchPlane.Create(doc, plane);

                    if (doc.IsFamilyDocument)
                    {
                        ModelCurve mcurve = doc.FamilyCreate.NewModelCurve(circle, skplane);
                        if (mcurve.get_Parameter(BuiltInParameter.LINE_PEN_PARAM) != null) { mcurve.get_Parameter(BuiltInParameter.LINE_PEN_PARAM).Set(new ElementId(649206)); };
                        if (mcurve.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE) != null) { mcurve.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE).Set(0); };
                        return mcurve;
                    }
                    else
                    {
                        ModelCurve mcurve = doc.Create.NewModelCurve(circle, skplane);
                        if (mcurve.get_Parameter(BuiltInParameter.LINE_PEN_PARAM) != null) { mcurve.get_Parameter(BuiltInParameter.LINE_PEN_PARAM).Set(new ElementId(649206)); };
                        if (mcurve.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE) != null) { mcurve.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE).Set(0); };
                        return mcurve;
                    }
                }
                catch (Exception) { }
            }
            return null;
        }
        /// <summary>
        /// If the squared length differs from 1 at all and a component is exactly ±1, checked X,
        /// then Y, then Z, only that component is kept, e.g. (1, 0.2, 0) becomes (1, 0, 0). Other
        /// vectors, such as (0.5, 0.5, 0) or (2, 0, 0), come back unchanged.
        /// </summary>
        private static XYZ FixVector(XYZ vector)
        {
            XYZ newvector = vector;

            if (Math.Abs(Math.Pow(vector.X, 2) + Math.Pow(vector.Y, 2) + Math.Pow(vector.Z, 2) - 1) > 0)
            {
                if (Math.Abs(vector.X) == 1)
                {
                    newvector = new XYZ(vector.X, 0, 0);
                    return newvector;
                }
                else if (Math.Abs(vector.Y) == 1)
                {
                    newvector = new XYZ(0, vector.Y, 0);
                    return newvector;
                }
                else if (Math.Abs(vector.Z) == 1)
                {
                    newvector = new XYZ(0, 0, vector.Z);
                    return newvector;
                }
            }
            return newvector;

        }
    }
}
