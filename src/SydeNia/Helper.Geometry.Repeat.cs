/*
 * Turns text coordinates into Revit points, builds one solid sweep or swept blend in a family
 * document, and draws model lines and circles with a fixed line style. Point uses CustomIndexOf to
 * cut the x, y and z parts out of a line of text; when verze is 1 it converts them from
 * millimetres into internal feet, scaled by CustomIndex.Jednotky. Create takes such points as
 * outlines, partial arcs and bottom circles and collects them into two profile groups. It picks an
 * arc path or a straight path, then makes a swept blend when more than one profile source was
 * filled, or else a single sweep, which it then moves, mirrors or rotates. CreateModelLine and
 * CreateModelCircle skip tiny sizes, and the circle helper snaps its axes with FixVector first.
 * Every method that adds or changes elements needs an open Revit transaction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using static SydeNia.Helper;
namespace SydeNia
{
    static partial class Helper
    {
        /// <summary>
        /// Reads up to three numbers from a line shaped like "A(B(x, y, z)": x lies between the
        /// second '(' and the first ',', y between the first and second ',', and z between the
        /// second ',' and the first ')'. For example, "X(Y(10, 20, 30))" gives 10, 20 and 30. Fewer
        /// values are handled by the catch blocks below.
        /// </summary>
        public static XYZ Point(string line, int verze)
        {
            // Each coordinate stays 0 when its part is missing. TryParse also writes 0 when a part
            // does not parse, so bad text gives zeros and no exception.
            double x = 0;
            double y = 0;
            double z = 0;
            try
            {
                // If there is no comma, CustomIndexOf returns -1 and the length becomes negative.
                // Substring then throws, and the outer catch reads a single value instead.
                string pom = line.Substring(CustomIndexOf(line, '(', 2) + 1, CustomIndexOf(line, ',', 1) - CustomIndexOf(line, '(', 2) - 1).Trim();

                // A value that ends in a bare decimal point, such as "12.", becomes "12.0" before
                // parsing. The same step is repeated for each part below.
                if (pom.EndsWith("."))
                    pom += "0";

                double.TryParse(pom, NumberStyles.Any, CultureInfo.InvariantCulture, out x);

                try
                {
                    // With only one comma, the second index is -1, so Substring throws here. The
                    // catch at the end of this block then reads y up to the first ')' instead.
                    pom = line.Substring(CustomIndexOf(line, ',', 1) + 1, CustomIndexOf(line, ',', 2) - CustomIndexOf(line, ',', 1) - 1).Trim();

                    if (pom.EndsWith("."))
                        pom += "0";

                    double.TryParse(pom, NumberStyles.Any, CultureInfo.InvariantCulture, out y);

                    try
                    {
                        // If the first ')' comes before the second comma, the length is negative
                        // and Substring throws. The empty catch keeps x and y and leaves z at 0.
                        pom = line.Substring(CustomIndexOf(line, ',', 2) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, ',', 2) - 1).Trim();

                        if (pom.EndsWith("."))
                            pom += "0";

                        double.TryParse(pom, NumberStyles.Any, CultureInfo.InvariantCulture, out z);

                    }
                    catch
                    {


                    }
                }
                catch
                {
                    // Two-value form such as "(x, y)": y runs from the first comma up to the first
                    // ')', and z stays 0.
                    try
                    {
                        pom = line.Substring(CustomIndexOf(line, ',', 1) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, ',', 1) - 1).Trim();

                        if (pom.EndsWith("."))
                            pom += "0";

                        double.TryParse(pom, NumberStyles.Any, CultureInfo.InvariantCulture, out y);


                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // One-value form with no comma: x runs from the second '(' up to the first ')',
                // and y and z stay 0.
                try
                {
                    string pom = line.Substring(CustomIndexOf(line, '(', 2) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, '(', 2) - 1).Trim();

                    if (pom.EndsWith("."))
                        pom += "0";

                    double.TryParse(pom, NumberStyles.Any, CultureInfo.InvariantCulture, out x);
                }
                catch
                {
                }
            }

            // When verze is 1, values are read as millimetres and divided by 304.8 to get Revit's
            // internal feet, then multiplied by CustomIndex.Jednotky. For example, 304.8 with a
            // factor of 1 gives 1.0. Any other verze returns the numbers unchanged.
            if (verze == 1)
            {
                return new XYZ(x / 304.8 * CustomIndex.Jednotky, y / 304.8 * CustomIndex.Jednotky, z / 304.8 * CustomIndex.Jednotky);
            }
            else
            {
                return new XYZ(x, y, z);

            }
        }
        /// <summary>
        /// Returns the index of the position-th occurrence (counting from 1) of toFind, or -1 when
        /// there are fewer occurrences. A position of 0 or less also returns -1. For example,
        /// "a,b,c" with ',' and 2: the first search finds 1, and the next search starts at 2 and
        /// finds 3.
        /// </summary>
        public static int CustomIndexOf(string source,char toFind, int position)
        {
            var res = -1;
            for (int i = 0; i < position; i++)
            {
                // The search starts one past the previous hit, so starting res at -1 makes the
                // first search begin at index 0.
                res = source.IndexOf(toFind, res + 1);
                if (res == -1) break;                
            }
            return res;
        }

        /// <summary>
        /// Holds a name together with a text value and a numeric value.
        /// </summary>
        class ParametrEdit
        {
            public string Jmeno { get; set; }

            public string HodnotaS { get; set; }

            public double HodnotaD { get; set; }

        }

        /// <summary>
        /// Builds one solid in the family document and returns its id. Loops from points1,
        /// curveList1 and bottomCenter1 go into the first profile group, and loops from points2,
        /// curveList2 and bottomCenter2 go into the second. The path is the arc built from lineS
        /// when lineS is given, or else a straight line from point along basis[0]. basis needs at
        /// least two entries. The angle argument is used in degrees for the arc but as metres of
        /// length for the straight line.
        /// </summary>
        public static ElementId Create(Document famDoc, List<XYZ> basis, XYZ lineS, XYZ direction, double angle, XYZ point, XYZ bottomCenter1, XYZ bottomCenter2, double diameter1, double diameter2, List<XYZ> points1, List<XYZ> points2, List<CurveCL> curveList1 , List<CurveCL> curveList2, bool color , double transparent)
        {

            CurveArrArray curveArrArray = new CurveArrArray();
            CurveArray curveArray = new CurveArray();
            curveArrArray.Append(curveArray);

            // The start plane's normal is basis[1] × basis[0], and the end plane's normal is the
            // reverse of it. The end plane is the one later used as the sketch plane for both the
            // sweep and the blend.
            Plane startPlane = Plane.CreateByNormalAndOrigin(basis[1].CrossProduct(basis[0]), point);

            Plane endPlane = Plane.CreateByNormalAndOrigin((-(basis[1])).CrossProduct(basis[0]), point);

            // Unbound axis through point, normal to the start plane. It is shifted below to find
            // the arc centre.
            Line axis = Line.CreateUnbound(point, startPlane.Normal);

            Arc arc1 = null;

            Line straightLine = null;

            double angleE = 0;

            CurveArrArray curveArrArray1 = new CurveArrArray();
            CurveArrArray curveArrArray2 = new CurveArrArray();

            int countProfile = 0;

            double height = 0;

            XYZ startPlanePoint = new XYZ();

            bool kruhtovka = false;

            if (lineS != null)
            {
                // The axis is offset by lineS.X, with the sign flipped, relative to basis[0]. The
                // origin of the shifted line becomes the arc centre, and only the X part of lineS
                // is used.
                Line drift = axis.CreateOffset(-(lineS.X), basis[0]) as Line;

                Plane plan = Plane.CreateByNormalAndOrigin((-(basis[1])).CrossProduct(basis[0]), drift.Origin);

                try
                {
                    // The arc's radius is the distance from point to that centre, and it sweeps
                    // from 0 to angle degrees, with -basis[1] as its x axis and basis[0] as its y
                    // axis. For example, an angle of 90 gives an arc from 0 to π/2.
                    arc1 = Arc.Create(drift.Origin, point.DistanceTo(drift.Origin), 0, (angle * Math.PI) / 180, -basis[1].Normalize(), basis[0].Normalize());
                }
                catch
                {
                    // If the explicit axes are rejected, the arc is rebuilt in a plane through the
                    // same centre with the end-plane normal, and it runs from 90° to angle + 90°.
                    // For an angle of 90 that is π/2 to π.
                    arc1 = Arc.Create(plan, point.DistanceTo(drift.Origin), Math.PI / 2, ((angle + 90) * Math.PI) / 180);
                }
            }

            // The straight path is made whether or not an arc exists. Its length treats angle as
            // metres: for example, 2 gives 2000 mm / 304.8 ≈ 6.56 ft, times Jednotky. It is also
            // the direction used later by the height move.
            straightLine = Line.CreateUnbound(point, basis[0]);
            straightLine.MakeBound(0, ((angle * 1000) / 304.8 * CustomIndex.Jednotky));



            angleE = 0;

            curveArrArray1 = new CurveArrArray();

            curveArrArray2 = new CurveArrArray();

            countProfile = 0;

            height = 0;

            startPlanePoint = new XYZ();

            kruhtovka = false;

            // Closed outline from points1. Each point links to the next, and the last links back
            // to the first, so at least two distinct points are needed. The direction vector
            // decides which coordinates are laid into the z = 0 plane. Any other direction appends
            // no lines, which leaves this loop empty.
            if (points1 != null)
            {
                CurveArray array = new CurveArray();

                curveArrArray1.Append(array);

                for (int i = 0; i < points1.Count; i++)
                {
                    // Pointing up: the outline is the XY projection, and the sweep is later moved
                    // by the first point's Z.
                    if (direction.IsAlmostEqualTo(new XYZ(0, 0, 1)))
                    {
                        height = points1[0].Z;

                        startPlanePoint = new XYZ(points1[0].X, points1[0].Y, 0);

                        if (i != points1.Count - 1)
                        {
                            var line11 = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[i + 1].X, points1[i + 1].Y, 0));

                            array.Append(line11);
                        }
                        else
                        {
                            var line11 = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[0].X, points1[0].Y, 0));

                            array.Append(line11);
                        }
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                    {
                        // Pointing down: same projection, but the height is negated and the solid
                        // is later mirrored about z = 0.
                        kruhtovka = true;

                        height = -(points1[0].Z);

                        startPlanePoint = new XYZ(points1[0].X, points1[0].Y, 0);

                        if (i != points1.Count - 1)
                        {
                            var line11 = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[i + 1].X, points1[i + 1].Y, 0));

                            array.Append(line11);
                        }
                        else
                        {
                            var line11 = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[0].X, points1[0].Y, 0));

                            array.Append(line11);
                        }
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(1, 0, 0)))
                    {
                        // Along X: the path is redirected along world X, and the outline uses (Z,
                        // Y) as its plane coordinates. The height is the first point's X, and the
                        // solid is also mirrored.
                        kruhtovka = true;

                        straightLine = Line.CreateUnbound(point, new XYZ(1, 0, 0));
                        straightLine.MakeBound(0, ((angle * 1000) / 304.8 * CustomIndex.Jednotky));

                        height = points1[0].X;

                        // Z is placed as the sketch x and Y as the sketch y, so a point (5, 2, 7)
                        // becomes (7, 2, 0).
                        startPlanePoint = new XYZ(points1[0].Z, points1[0].Y, 0);
                        if (i != points1.Count - 1)
                        {
                            var line11 = Line.CreateBound(new XYZ(points1[i].Z, points1[i].Y, 0), new XYZ(points1[i + 1].Z, points1[i + 1].Y, 0));

                            array.Append(line11);
                        }
                        else
                        {
                            var line11 = Line.CreateBound(new XYZ(points1[i].Z, points1[i].Y, 0), new XYZ(points1[0].Z, points1[0].Y, 0));

                            array.Append(line11);
                        }
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(0, 1, 0)))
                    {
                        // Along Y: the path runs along world Y with the profile mapped to (Z, X),
                        // and the height is the first point's Y. Unlike the X case, no mirroring
                        // is set.
                        straightLine = Line.CreateUnbound(point, new XYZ(0, 1, 0));
                        straightLine.MakeBound(0, ((angle * 1000) / 304.8 * CustomIndex.Jednotky));

                        height = points1[0].Y;

                        startPlanePoint = new XYZ(points1[0].Z, points1[0].X, 0);
                        if (i != points1.Count - 1)
                        {
                            var line11 = Line.CreateBound(new XYZ(points1[i].Z, points1[i].X, 0), new XYZ(points1[i + 1].Z, points1[i + 1].X, 0));

                            array.Append(line11);
                        }
                        else
                        {
                            var line11 = Line.CreateBound(new XYZ(points1[i].Z, points1[i].X, 0), new XYZ(points1[0].Z, points1[0].X, 0));

                            array.Append(line11);
                        }
                    }
                }

                // countProfile counts each profile source that was filled, in either group. Its
                // final value decides between a blend and a plain sweep.
                countProfile++;
            }
            // Second-group outline built from the raw 3D points with no projection, closed back to
            // the first point.
            if (points2 != null)
            {
                CurveArray array2 = new CurveArray();

                curveArrArray2.Append(array2);

                for (int i = 0; i < points2.Count; i++)
                {
                    if (i != points2.Count - 1)
                    {
                        var line11 = Line.CreateBound(points2[i], points2[i + 1]);

                        array2.Append(line11);
                    }
                    else
                    {
                        var line11 = Line.CreateBound(points2[i], points2[0]);

                        array2.Append(line11);
                    }
                }

                countProfile++;
            }

            // Every entry in curveList1 goes into one shared loop, so together the entries must
            // form a single closed outline.
            if (curveList1 != null)
            {
                CurveArray array = new CurveArray();

                curveArrArray1.Append(array);

                foreach (var curv in curveList1)
                {
                    // The first else below belongs to the Count > 2 test and handles two-point
                    // lines. The second else belongs to the Points null test and handles partial
                    // circles.
                    if (curv.Points != null)
                        if (curv.Points.Count > 2)
                        {
                            for (int i = 0; i < curv.Points.Count; i++)
                            {
                                Line line;

                                if (i != curv.Points.Count - 1)
                                {
                                    line = Line.CreateBound(curv.Points[i], curv.Points[i + 1]);
                                }
                                else
                                {
                                    line = Line.CreateBound(curv.Points[i], curv.Points[0]);
                                }
                                array.Append(line);
                            }
                        }
                        else
                        {
                            // A list of exactly two points becomes one open segment. A list with
                            // fewer than two points would fail at the index.
                            var lineEl = Line.CreateBound(curv.Points[0], curv.Points[1]);
                            array.Append(lineEl);
                        }
                    else
                    if (curv.PartCircle != null)
                    {

                        // Partial circles always lie in a horizontal plane through
                        // PartCircle.Point.
                        var plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, curv.PartCircle.Point);

                        // A reversed range is reflected past Angle1, and the new value is written
                        // back into curv.PartCircle. For example, Angle1 90 and Angle2 30 become
                        // 90 to 150.
                        if (curv.PartCircle.Angle2 < curv.PartCircle.Angle1)
                        {
                            curv.PartCircle.Angle2 = curv.PartCircle.Angle1 + (curv.PartCircle.Angle1 - curv.PartCircle.Angle2);
                        }

                        // angleE keeps the Angle1 of the last partial circle read, in either list.
                        // The bottom circles below start there.
                        angleE = curv.PartCircle.Angle1;

                        var beReturn = curv.PartCircle.Angle2;

                        // The radius is half the Diameter, converted from mm to feet and scaled by
                        // Jednotky. The angles are converted from degrees to radians.
                        var arc = Arc.Create(plane, (curv.PartCircle.Diameter) / 304.8 * CustomIndex.Jednotky / 2, ((curv.PartCircle.Angle1) * (Math.PI)) / 180, ((curv.PartCircle.Angle2) * (Math.PI)) / 180);

                        array.Append(arc);


                    }
                }

                countProfile++;
            }

            // Same handling as curveList1, but the loop goes into the second profile group.
            if (curveList2 != null)
            {
                CurveArray array = new CurveArray();

                curveArrArray2.Append(array);

                foreach (var curv in curveList2)
                {
                    if (curv.Points != null)
                        if (curv.Points.Count > 2)
                        {
                            for (int i = 0; i < curv.Points.Count; i++)
                            {
                                Line line;

                                if (i != curv.Points.Count - 1)
                                {
                                    line = Line.CreateBound(curv.Points[i], curv.Points[i + 1]);
                                }
                                else
                                {
                                    line = Line.CreateBound(curv.Points[i], curv.Points[0]);
                                }
                                array.Append(line);
                            }
                        }
                        else
                        {
                            var lineEl = Line.CreateBound(curv.Points[0], curv.Points[1]);
                            array.Append(lineEl);
                        }
                    else
                    if (curv.PartCircle != null)
                    {

                        var plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, curv.PartCircle.Point);

                        if (curv.PartCircle.Angle2 < curv.PartCircle.Angle1)
                        {
                            curv.PartCircle.Angle2 = curv.PartCircle.Angle1 + (curv.PartCircle.Angle1 - curv.PartCircle.Angle2);
                        }

                        angleE = curv.PartCircle.Angle1;

                        var beReturn = curv.PartCircle.Angle2;

                        var arc = Arc.Create(plane, (curv.PartCircle.Diameter) / 304.8 * CustomIndex.Jednotky / 2, ((curv.PartCircle.Angle1) * (Math.PI)) / 180, ((curv.PartCircle.Angle2) * (Math.PI)) / 180);

                        array.Append(arc);


                    }
                }

                countProfile++;
            }

            // A bottom circle becomes a closed loop made of two half arcs in a horizontal plane.
            // Their joints sit at angleE and at angleE + 180.
            if (bottomCenter1 != null)
            {
                Plane plane1 = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, bottomCenter1);

                // The radius argument is diameter1 multiplied by 1000 / 304.8 and by Jednotky. For
                // example, 0.3048 with a factor of 1 gives 1 ft.
                var arc1_1 = Arc.Create(plane1, (diameter1) * 1000 / 304.8 * CustomIndex.Jednotky, (angleE * Math.PI) / 180, ((angleE + 180) * Math.PI) / 180);

                var arc1_2 = Arc.Create(plane1, (diameter1) * 1000 / 304.8 * CustomIndex.Jednotky, (((angleE + 180) * Math.PI) / 180), ((angleE + 360) * Math.PI) / 180);



                CurveArray array = new CurveArray();

                array.Append(arc1_1);
                array.Append(arc1_2);

                // The circle is added to the first group as a further loop after any outline or
                // partial circles.
                curveArrArray1.Append(array);

                countProfile++;
            }

            // Same as above for the second group, using diameter2 and the same angleE.
            if (bottomCenter2 != null)
            {
                Plane plane2 = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, bottomCenter2);

                var arc2_1 = Arc.Create(plane2, (diameter2) * 1000 / 304.8 * CustomIndex.Jednotky, (angleE * Math.PI) / 180, ((angleE + 180) * Math.PI) / 180);
                var arc2_2 = Arc.Create(plane2, (diameter2) * 1000 / 304.8 * CustomIndex.Jednotky, (((angleE + 180) * Math.PI) / 180), ((angleE + 360) * Math.PI) / 180);

                CurveArray array = new CurveArray();

                array.Append(arc2_1);
                array.Append(arc2_2);

                curveArrArray2.Append(array);

                countProfile++;
            }

            // Path for the plain sweep only: the lineS arc when one was made, or else the straight
            // line.
            var pathChap = new CurveArray();

            if (arc1 != null)
            {
                pathChap.Append(arc1);
            }
            else
            {
                pathChap.Append(straightLine);
            }

            // Both profiles are created even when a group has no loops. Only prof1 is passed to
            // the plain sweep.
            var prof1 = famDoc.Application.Create.NewCurveLoopsProfile(curveArrArray1);

            var prof2 = famDoc.Application.Create.NewCurveLoopsProfile(curveArrArray2);


            // More than one filled source leads to a swept blend along the arc or straight path,
            // with prof1 as the bottom profile and prof2 as the top profile.
            if (countProfile > 1)
            {
                SweptBlend blend = null;

                if (lineS != null)
                {
                    blend = famDoc.FamilyCreate.NewSweptBlend(true, arc1, SketchPlane.Create(famDoc, (endPlane)), prof1, prof2);
                }
                else
                {
                    blend = famDoc.FamilyCreate.NewSweptBlend(true, straightLine, SketchPlane.Create(famDoc, (endPlane)), prof1, prof2);
                }

                // With color set, the material and subcategory are given fixed element ids. Each
                // one is set only if the element exposes that parameter.
                if (color)
                {
                    if (blend.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM) != null)
                    {
                        blend.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM).Set(new ElementId(1275958));
                    }
                    
                    if (blend.get_Parameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY) != null)
                    {
                        blend.get_Parameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY).Set(new ElementId(1275955));
                    }

                    // Looks for the family parameter whose id, as returned by
                    // ZenneDex.Methods.Parameters.IntegerValue, is 1287207, and links the blend's
                    // visibility to it when found.
                    FamilyParameter familyParameter = famDoc.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => ZenneDex.Methods.Parameters.IntegerValue(a.Id) == 1287207);

                    if ((familyParameter != null))
                    {
                        famDoc.FamilyManager.AssociateElementParameterToFamilyParameter(blend.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM), familyParameter);
                    }
                }

                return blend.Id;
            }
            else
            {
                // Single-profile case: the profile sits at the start of path segment 0.
                Sweep sweep = famDoc.FamilyCreate.NewSweep(true, pathChap, SketchPlane.Create(famDoc, (endPlane)), prof1, 0, ProfilePlaneLocation.Start);

                if (color)
                {
                    if (sweep.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM) != null)
                    {
                        sweep.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM).Set(new ElementId(1275958));
                    }

                    if (sweep.get_Parameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY) != null)
                    {
                        sweep.get_Parameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY).Set(new ElementId(1275955));
                    }

                    FamilyParameter familyParameter = famDoc.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => ZenneDex.Methods.Parameters.IntegerValue(a.Id) == 1287207);

                    if ((familyParameter != null))
                    {
                        famDoc.FamilyManager.AssociateElementParameterToFamilyParameter(sweep.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM), familyParameter);
                    }
                }


                // The sweep is moved by height along the path direction, and both branches give
                // the same vector, height × direction. For example, a height of -2 with direction
                // (0, 0, 1) builds a line along (0, 0, -1) of length 2, which moves the sweep by
                // (0, 0, -2).
                if (height != 0)
                {
                    if (height < 0)
                    {
                        var fromPointUp = Line.CreateUnbound(startPlanePoint, -(straightLine.Direction));

                        fromPointUp.MakeBound(0, -(height));

                        var endPointUp = fromPointUp.GetEndPoint(1);

                        ElementTransformUtils.MoveElement(famDoc, sweep.Id, (endPointUp - startPlanePoint));
                    }
                    else
                    {
                        var fromPointDown = Line.CreateUnbound(startPlanePoint, (straightLine.Direction));

                        fromPointDown.MakeBound(0, (height));

                        var endPointDown = fromPointDown.GetEndPoint(1);
                        ElementTransformUtils.MoveElement(famDoc, sweep.Id, (endPointDown - startPlanePoint));
                    }
                }

                // Mirrors the sweep in place, with no copy, about the world plane z = 0 through
                // the origin. This is set for the down and X cases.
                if (kruhtovka)
                {
                    ElementTransformUtils.MirrorElements(famDoc, new List<ElementId>() { sweep.Id }, Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), new XYZ()), false);
                }
                // If the path plane's normal is opposite to the profile-derived vector, the sweep
                // is turned half a turn about a line through point along basis[0]. Any exception
                // while reading the sketches skips the turn.
                try
                {
                    var plan = sweep.PathSketch.SketchPlane.GetPlane();

                    var norm = sweep.ProfileSketch.SketchPlane.GetPlane();

                    // norm2 is perpendicular to both the profile plane's normal and its XVec.
                    var norm2 = norm.Normal.CrossProduct(norm.XVec);

                    if (plan.Normal.IsAlmostEqualTo(-(norm2)))
                    {
                        ElementTransformUtils.RotateElement(famDoc, sweep.Id, Line.CreateUnbound(point, basis[0]), Math.PI);
                    }
                }
                catch
                {

                }

                return sweep.Id;
            }
        }

        /// <summary>
        /// Draws a straight model line and returns null when the points are 0.1 mm apart or closer.
        /// For example, 0.0003 ft is about 0.09 mm, so nothing is drawn.
        /// </summary>
        static ModelCurve CreateModelLine(Document doc, XYZ p1, XYZ p2)
        {
            if ((p1.DistanceTo(p2) * 304.8) > 0.1)
            {
                Line line = Line.CreateBound(p1, p2);

                // The inner plane has the line's direction as its normal, so its XVec is
                // perpendicular to the line. Using that XVec as the normal gives a plane through
                // p1 that contains the whole line.
                Plane plane = Plane.CreateByNormalAndOrigin(Plane.CreateByNormalAndOrigin(line.Direction, p1).XVec, p1);

                SketchPlane sketchPlane = SketchPlane.Create(doc, plane);

                // Family documents need FamilyCreate and project documents need Create. Both
                // branches apply the same style and pen settings.
                if (doc.IsFamilyDocument)
                {
                    ModelCurve modelCurveFam = doc.FamilyCreate.NewModelCurve(line, sketchPlane);

                    // The line style is set to a fixed element id and the pen to 0. Each is set
                    // only when the curve has that parameter.
                    if (modelCurveFam.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) != null)
                    {
                        modelCurveFam.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(new ElementId(649206));
                    }

                    if (modelCurveFam.get_Parameter(BuiltInParameter.LINE_PEN) != null)
                    {
                        modelCurveFam.get_Parameter(BuiltInParameter.LINE_PEN).Set(0);
                    }

                    return modelCurveFam;
                }

                ModelCurve modelCurve = doc.Create.NewModelCurve(line, sketchPlane);

                if (modelCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) != null)
                {
                    modelCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(new ElementId(649206));
                }

                if (modelCurve.get_Parameter(BuiltInParameter.LINE_PEN) != null)
                {
                    modelCurve.get_Parameter(BuiltInParameter.LINE_PEN).Set(0);
                }

                return modelCurve;
            }

            return null;
        }
        /// <summary>
        /// Draws a full model circle centred on center, in the plane whose normal is xAxis. The
        /// radius argument is halved and converted like a diameter in metres: 0.6096 / 304.8 / 2 ×
        /// 1000 gives 1 ft with a factor of 1. It returns null when that result is 0.001 or less,
        /// or when any step throws.
        /// </summary>
        static ModelCurve CreateModelCircle(Document doc, XYZ center, XYZ xAxis, XYZ yAxis, double radius)
        {
            if ((((((radius / 304.8) / 2) * 1000) * CustomIndex.Jednotky) > 0.001))
            {
                try
                {
                    // Both axes are snapped to exact unit axes when they are almost unit, which
                    // keeps the plane normal exact.
                    xAxis = FixVector(xAxis);


                    yAxis = FixVector(yAxis);

                    Plane plm = Plane.CreateByNormalAndOrigin(xAxis.CrossProduct(yAxis), center);

                    Plane plane = Plane.CreateByNormalAndOrigin(xAxis, center);

                    // Arc from 0 to 2π gives a closed circle as one curve.
                    Arc arc = Arc.Create(plane, ((((radius / 304.8) / 2) * 1000) * CustomIndex.Jednotky), 0, 2.0 * Math.PI);

                    SketchPlane sketchPlane = SketchPlane.Create(doc, plane);

                    // Same family or project split and the same style and pen settings as
                    // CreateModelLine.
                    if (doc.IsFamilyDocument)
                    {
                        ModelCurve erwe = doc.FamilyCreate.NewModelCurve(arc, sketchPlane);

                        if (erwe.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) != null)
                        {
                            erwe.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(new ElementId(649206));
                        }

                        if (erwe.get_Parameter(BuiltInParameter.LINE_PEN) != null)
                        {
                            erwe.get_Parameter(BuiltInParameter.LINE_PEN).Set(0);
                        }

                        return erwe;
                    }

                    ModelCurve model = doc.Create.NewModelCurve(arc, sketchPlane);

                    if (model.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) != null)
                    {
                        model.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(new ElementId(649206));
                    }

                    if (model.get_Parameter(BuiltInParameter.LINE_PEN) != null)
                    {
                        model.get_Parameter(BuiltInParameter.LINE_PEN).Set(0);
                    }

                    return model;
                }
                catch (Exception)
                {

                }
            }

            return null;
        }

        /// <summary>
        /// If the squared length is not exactly 1 and one component is exactly ±1, returns the pure
        /// axis with that component's sign. For example, (1, 1e-9, 0) becomes (1, 0, 0). X is
        /// checked first, then Y, then Z. Any other vector comes back unchanged.
        /// </summary>
        static XYZ FixVector(XYZ vector)
        {
            XYZ fixedVector = vector;

            if (Math.Abs((Math.Pow(vector.X, 2) + Math.Pow(vector.Y, 2) + Math.Pow(vector.Z, 2)) - 1) > 0)
            {
                if (Math.Abs(vector.X) == 1)
                {
                    fixedVector = new XYZ(vector.X, 0, 0);

                    return fixedVector;
                }

                if (Math.Abs(vector.Y) == 1)
                {
                    fixedVector = new XYZ(0, vector.Y, 0);

                    return fixedVector;
                }

                if (Math.Abs(vector.Z) == 1)
                {
                    fixedVector = new XYZ(0, 0, vector.Z);

                    return fixedVector;
                }
            }

            return fixedVector;
        }

    }
}
