/*
 * Static helpers for Revit geometry. They cover tolerance-based number and point comparison,
 * bounding-box corner and centre points, wall direction checks and join traversal, and boolean
 * solid operations with a nudge fallback. They also draw curves as model lines for debugging,
 * intersect lines and planes, sort points and build convex hulls, build splines, pull solids and
 * curves from elements, and find outer walls. The methods are mostly independent extension
 * methods; the shared pieces are the _eps tolerance behind IsZero, IsEqual and Compare,
 * GetWallLocationCurve used by the wall methods, and PrintModelCurve used by every Print method.
 * Methods that create elements need an open Revit transaction from the caller. Many methods catch
 * exceptions and return null or zero instead of throwing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenneDex.Methods {
    public static class Geometry {       
        #region Geometry Comparing

        /// <summary>
        /// Absolute tolerance for the one-argument IsZero and so for IsEqual and both Compare
        /// overloads; any difference below 1e-9 counts as zero regardless of the size of the
        /// values.
        /// </summary>
        private const double _eps = 1.0e-9;
        /// <summary>
        /// Decimal digits passed to CCMath.Round in ContainsPoint, on the same 1e-9 scale as _eps.
        /// </summary>
        private const int _epsDigits = 9;

        /// <summary>
        /// Strict comparison: a value whose magnitude equals the tolerance is not zero, a tolerance
        /// of zero or below makes every value nonzero, and NaN is never zero.
        /// </summary>
        public static bool IsZero(double a, double tolerance) {
            return tolerance > Math.Abs(a);
        }

        public static bool IsZero(double a) {
            return IsZero(a, _eps);
        }
        
        /// <summary>
        /// Equal when b - a is within _eps; for example 1.0 and 1.0 + 5e-10 are equal, 1.0 and
        /// 1.000001 are not.
        /// </summary>
        public static bool IsEqual(double a, double b) {
            return IsZero(b - a);
        }

        /// <summary>
        /// Returns 0 inside the tolerance, otherwise -1 or 1 by plain order. Equality is not
        /// transitive: Compare(0, 0.6e-9) and Compare(0.6e-9, 1.2e-9) are both 0, but Compare(0,
        /// 1.2e-9) is -1.
        /// </summary>
        public static int Compare(double a, double b) {
            return IsEqual(a, b) ? 0 : (a < b ? -1 : 1);
        }

        /// <summary>
        /// Lexicographic order: X decides, Y breaks an X tie within _eps, then Z; for example
        /// (1,2,0) against (1,3,-5) gives -1 from Y without looking at Z.
        /// </summary>
        public static int Compare(XYZ p, XYZ q) {
            var d = Compare(p.X, q.X);
            if (0 == d) {
                d = Compare(p.Y, q.Y);
                if (0 == d) {
                    d = Compare(p.Z, q.Z);
                }
            }
            return d;
        }

        /// <summary>
        /// Equal only when each of the three coordinates is within _eps, a per-axis box test rather
        /// than a distance test.
        /// </summary>
        public static bool IsEqual(XYZ p, XYZ q) {
            return 0 == Compare(p, q);
        }

        /// <summary>
        /// Inclusive on all six faces, with both sides rounded through CCMath.Round using
        /// _epsDigits, so a point lying on a face still passes.
        /// </summary>
        public static bool ContainsPoint(this BoundingBoxXYZ bb, XYZ p) {
            return (CCMath.Round(bb.Min.X, _epsDigits) <= CCMath.Round(p.X, _epsDigits)) &&
                (CCMath.Round(bb.Min.Y, _epsDigits) <= CCMath.Round(p.Y, _epsDigits)) &&
                (CCMath.Round(bb.Min.Z, _epsDigits) <= CCMath.Round(p.Z, _epsDigits)) &&
                (CCMath.Round(p.X, _epsDigits) <= CCMath.Round(bb.Max.X, _epsDigits)) &&
                (CCMath.Round(p.Y, _epsDigits) <= CCMath.Round(bb.Max.Y, _epsDigits)) &&
                (CCMath.Round(p.Z, _epsDigits) <= CCMath.Round(bb.Max.Z, _epsDigits));
        }

        /// <summary>
        /// Returns the Max corner of the box, Z included. A missing box makes .Max throw, which is
        /// caught and turned into null, as is any failure of get_BoundingBox.
        /// </summary>
        public static XYZ GetBoundingBoxMaxTop(this Element el, Autodesk.Revit.DB.View view = null) {
            try {
                return el.get_BoundingBox(view).Max;
            } catch (Exception exc) {
                return null;
            }
        }

        /// <summary>
        /// A view-specific element gives the right edge at mid Y with Z forced to 0, treating its
        /// box as flat in the view. A model element gives the top-right XY corner at mid height.
        /// Example: Min (0,0,0) and Max (4,2,6) give (4,2,3) for a model element and (4,1,0) for a
        /// view-specific one.
        /// </summary>
        public static XYZ GetBoundingBoxMaxCenter(this Element el, Autodesk.Revit.DB.View view = null) {
            try {
                var bb = el.get_BoundingBox(view);
                if (el.ViewSpecific) {
                    return new XYZ(bb.Max.X, (bb.Min.Y + bb.Max.Y) / 2, 0);
                } else {
                    return new XYZ(bb.Max.X, bb.Max.Y, (bb.Min.Z + bb.Max.Z) / 2);
                }
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Model element: the Max X and Y corner at the bottom Z. View-specific: the Max X, Min Y
        /// corner with Z set to 0. Null on failure.
        /// </summary>
        public static XYZ GetBoundingBoxMaxBottom(this Element el, Autodesk.Revit.DB.View view = null) {
            try {
                var bb = el.get_BoundingBox(view);
                if ((!el.ViewSpecific)) {
                    return new Autodesk.Revit.DB.XYZ(bb.Max.X, bb.Max.Y, bb.Min.Z);
                } else {
                    return new Autodesk.Revit.DB.XYZ(bb.Max.X, bb.Min.Y, 0);
                }
            } catch (Exception) {
                return null;
            }
        }
        /// <summary>
        /// Mirror of GetBoundingBoxMaxBottom: Min X and Y with the top Z for model elements, and
        /// Min X with Max Y and Z 0 for view-specific ones.
        /// </summary>
        public static XYZ GetBoundingBoxMinTop(this Element el, Autodesk.Revit.DB.View view = null) {
            try {
                var bb = el.get_BoundingBox(view);
                if (!el.ViewSpecific) {
                    return new Autodesk.Revit.DB.XYZ(bb.Min.X, bb.Min.Y, bb.Max.Z);
                } else {
                    return new Autodesk.Revit.DB.XYZ(bb.Min.X, bb.Max.Y, 0);
                }
            } catch (Exception e) {
                return null;
            }
        }

        /// <summary>
        /// Like GetBoundingBoxMaxCenter but on the Min X side: mid Y with Z 0 when view-specific,
        /// mid height at the Min X and Y corner otherwise.
        /// </summary>
        public static XYZ GetBoundingBoxMinCenter(this Element el, Autodesk.Revit.DB.View view = null) {
            try {
                var bb = el.get_BoundingBox(view);
                if (el.ViewSpecific) {
                    return new Autodesk.Revit.DB.XYZ(bb.Min.X, (bb.Min.Y + bb.Max.Y) / 2, 0);
                } else {
                    return new Autodesk.Revit.DB.XYZ(bb.Min.X, bb.Min.Y, (bb.Min.Z + bb.Max.Z) / 2);
                }
            } catch (Exception e) {
                return null;
            }
        }

        /// <summary>
        /// Returns the Min corner of the box, or null when there is no box or reading it fails.
        /// </summary>
        public static XYZ GetBoundingBoxMinBottom(this Element el, Autodesk.Revit.DB.View view = null) {
            try {
                return el.get_BoundingBox(view).Min;
            } catch (Exception e) {
                return null;
            }
        }

        /// <summary>
        /// Midpoint of the box through GetCenter; null when the element has no box.
        /// </summary>
        public static XYZ GetBoundingBoxCenter(this Element el, Autodesk.Revit.DB.View view = null) {
            try {
                return GetCenter(el.get_BoundingBox(view));
            } catch (Exception e) {
                return null;
            }
        }
        /// <summary>
        /// Height along Z only. It returns 0 rather than null when the box is missing, so a 0
        /// result does not tell a flat element from one without a box.
        /// </summary>
        public static double GetBoundingBoxHeight(this Element el, Autodesk.Revit.DB.View view = null) {
            try {
                var bb = el.get_BoundingBox(view);
                return bb.Max.Z - bb.Min.Z;
            } catch (Exception e) {
                return 0;
            }
        }
        /// <summary>
        /// Plain midpoint of Min and Max. The box Transform is not applied, so the result is in the
        /// box's own coordinates.
        /// </summary>
        public static XYZ GetCenter(this BoundingBoxXYZ bb) {
            return (bb.Min + bb.Max) / 2d;
        }
        /// <summary>
        /// Outline from Min and Max as they are, again without applying the box Transform.
        /// </summary>
        public static Outline GetOutline(this BoundingBoxXYZ bb) {
            return new Outline(bb.Min, bb.Max);
        }        

        /// <summary>
        /// True when the two directions are almost equal or almost opposite by Revit's
        /// IsAlmostEqualTo, which for unit vectors is a parallelism test.
        /// </summary>
        public static bool IsAlmostEqualToPositiveNegative(this XYZ dir, XYZ dir2) {
            return dir2.IsAlmostEqualTo(dir) || dir2.IsAlmostEqualTo(-dir);
        }

        /// <summary>
        /// The walls count as parallel only when both location curves are straight Lines; curved
        /// walls give false. The test is the same equal-or-opposite check as
        /// IsAlmostEqualToPositiveNegative, applied to the two line directions.
        /// </summary>
        public static bool WallsSameDirect(this Wall wall, Wall secondWall) {
            var rotatedWall00_0_ = wall.GetWallLocationCurve().Curve as Line;
            var rotatedWall00_0_2_ = secondWall.GetWallLocationCurve().Curve as Line;
            return rotatedWall00_0_ != null && rotatedWall00_0_2_ != null && (rotatedWall00_0_.Direction.IsAlmostEqualTo(rotatedWall00_0_2_.Direction) || rotatedWall00_0_.Direction.IsAlmostEqualTo(-rotatedWall00_0_2_.Direction));
        }

        /// <summary>
        /// Keeps the first wall and every later wall parallel or antiparallel to it. The reference
        /// is always the first input wall, so later walls are never compared with each other. An
        /// empty input yields a list that holds one null.
        /// </summary>
        public static List<Wall> WallsSameDirectAsFirst(this List<Wall> walls) {
            var list = new List<Wall>() { walls.FirstOrDefault() };
            foreach (var wall in walls.Skip(1)) {
                var isSame = WallsSameDirect(list.FirstOrDefault(), wall);
                if (isSame) {
                    list.Add(wall);
                }
            }
            return list;
        }
        /// <summary>
        /// Collects this wall and, recursively, every wall joined to it at either end into added,
        /// which serves as both the result and the visited set. Walls are matched by
        /// Parameters.IntegerValue of their Id, so the same wall is not added twice. The list
        /// passed in is changed in place and also returned.
        /// </summary>
        public static List<Wall> WallsOthers(this Wall wall, List<Wall> added = null) {
            if (added == null) {
                added = new List<Wall>();
            }
            if (!added.Select(a => Parameters.IntegerValue(a.Id)).Contains(Parameters.IntegerValue(wall.Id))) {
                added.Add(wall);
            }
            // i = 0 and 1 are the two ends of the location curve as get_ElementsAtJoin numbers
            // them.
            for (int i = 0; i < 2; i++) {
                // walls is a lazy query. It re-checks added as it is iterated, so neighbours
                // already reached through a deeper recursive call are skipped. Each new neighbour
                // is handed to the recursive call with the shared list, and that call adds it
                // before descending.
                var walls = WallsOthers(wall, i).Where(a => !added.Select(b => Parameters.IntegerValue(b.Id)).Contains(Parameters.IntegerValue(a.Id)));
                if (walls.Count() > 0) {
                    foreach (var w in walls) {
                        added.AddRange(WallsOthers(w, added).Where(a => !added.Select(b => Parameters.IntegerValue(b.Id)).Contains(Parameters.IntegerValue(a.Id))));
                    }
                }
            }
            return added;
        }
        /// <summary>
        /// Walls joined at end i of this wall's location curve, excluding the wall itself by Id;
        /// null if anything throws, for example when the wall has no LocationCurve.
        /// </summary>
        public static List<Wall> WallsOthers(this Wall wall, int i) {
            try {
                wall.GetWallLocationCurve().get_ElementsAtJoin(i).OfType<Wall>().Where(a => Parameters.IntegerValue(a.Id) != Parameters.IntegerValue(wall.Id)).ToList();
                return wall.GetWallLocationCurve().get_ElementsAtJoin(i).OfType<Wall>().Where(a => Parameters.IntegerValue(a.Id) != Parameters.IntegerValue(wall.Id)).ToList();
            } catch (Exception) {
                return null;
            }
        }
        /// <summary>
        /// True when the directions differ by a right angle within 1e-5 radians, measured
        /// counterclockwise about Z. AngleOnPlaneTo returns a value in [0, 2π), so both π/2 and
        /// 3π/2 have to be accepted.
        /// </summary>
        public static bool Walls90Direct(this Wall wall, Wall secondWall) {
            var rotatedWall00_0_ = wall.GetWallLocationCurve().Curve as Line;
            var rotatedWall00_0_2_ = secondWall.GetWallLocationCurve().Curve as Line;
            if (rotatedWall00_0_ == null || rotatedWall00_0_2_ == null) return false;
            var angle = rotatedWall00_0_.Direction.AngleOnPlaneTo(rotatedWall00_0_2_.Direction, XYZ.BasisZ);
            return Math.Abs(angle - Math.PI / 2) < 0.00001 || Math.Abs(angle - Math.PI * 3 / 2) < 0.00001;
        }

        /// <summary>
        /// Tries the boolean operation as given. If Revit throws, it retries with b shifted by
        /// epsMm along +X, -X, +Y, -Y, +Z and -Z in that order and returns the first result that
        /// succeeds, or null after seven failed attempts. A result from a shifted try is built from
        /// b moved by epsMm along one axis.
        /// </summary>
        public static Solid SolidsWithEpsilonFallback(this Solid a, Solid b, BooleanOperationsType type, double epsMm = 0.5) {
            // Millimetres converted to Revit internal feet; the default 0.5 mm moves b by about
            // 0.00164 ft.
            double epsFeet = Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(epsMm, UnitTypeId.Millimeters);
            var dirs = new[] { XYZ.BasisX, -XYZ.BasisX,
                               XYZ.BasisY, -XYZ.BasisY,
                               XYZ.BasisZ, -XYZ.BasisZ };

            try {
                return BooleanOperationsUtils.ExecuteBooleanOperation(a, b, type);
            } catch {
                // если не вышло — пробуем сместить b по очереди
            }

            foreach (var d in dirs) {
                try {
                    Transform t = Transform.CreateTranslation(d.Multiply(epsFeet));
                    // Each try makes a transformed copy, so b itself never moves and every shift
                    // starts from its original position, not from the previous shift.
                    var moved = SolidUtils.CreateTransformed(b, t);
                    return BooleanOperationsUtils.ExecuteBooleanOperation(a, moved, type);
                } catch {
                    continue;
                }
            }
            return null;
        }

        /// <summary>
        /// Null when the wall's Location is not a LocationCurve; the callers in this class read
        /// .Curve from the result directly.
        /// </summary>
        public static LocationCurve GetWallLocationCurve(this Wall wall) {
            return wall.Location as LocationCurve;
        }
        /// <summary>
        /// Returns a plus vector scaled by distance. The vector is not normalized, so distance is
        /// measured in units of its length.
        /// </summary>
        public static XYZ MovePointAlongVector(XYZ a, XYZ vector, double distance) {
            return a + vector * distance;
        }
        /// <summary>
        /// Creates a model line from p1 to p2, or reuses mc: a given mc gets a new curve only if
        /// one of its ends differs, and mc is returned without creating a new curve. Points closer
        /// than 0.01 internal units give null. The sketch plane must contain the line. By default
        /// it is a plane through p1 whose normal is perpendicular to the line. With likeHorizontal
        /// it is built from the line and a horizontal direction, so p1 to p2 must not be vertical.
        /// </summary>
        public static ModelCurve CreateModelLine(this Document doc, XYZ p1, XYZ p2, bool likeHorizontal = false, ModelCurve mc = null) {
            if (p1.DistanceTo(p2) > 0.01) {
                var line1 = Line.CreateBound(p1, p2);
                Plane pln = null;
                if (!likeHorizontal) {
                    // The inner plane has the line direction as its normal, so its XVec is
                    // perpendicular to the line; used as the outer normal, it gives a plane
                    // through p1 that contains the line.
                    pln = Plane.CreateByNormalAndOrigin(Plane.CreateByNormalAndOrigin(line1.Direction, p1).XVec, p1);
                } else {
                    var defPlane = Plane.CreateByThreePoints(p1, p1 + new XYZ(0, 0, 1), p2);
                    // defPlane is the vertical plane through the line. Its horizontal normal,
                    // together with the line, spans a plane that tilts with the line but keeps one
                    // horizontal in-plane direction.
                    pln = Plane.CreateByThreePoints(p1, p2, p1 + +1 * defPlane.Normal);
                }
                // A new SketchPlane element is created on every call, also when mc is reused and
                // left unchanged.
                var sp = SketchPlane.Create(doc, pln);
                if (mc != null) {
                    // mc.GeometryCurve is cast to Line. The two ends are compared in order with
                    // Revit's IsAlmostEqualTo tolerance, so the same line with reversed ends still
                    // counts as different.
                    if (!(line1.GetEndPoint(0).IsAlmostEqualTo((mc.GeometryCurve as Line).GetEndPoint(0)) && line1.GetEndPoint(1).IsAlmostEqualTo((mc.GeometryCurve as Line).GetEndPoint(1)))) {
                        mc.SetSketchPlaneAndCurve(sp, line1);
                    }
                    return mc;
                }
                // Family documents create through FamilyCreate, project documents through Create.
                return doc.IsFamilyDocument ? doc.FamilyCreate.NewModelCurve(line1, sp) : doc.Create.NewModelCurve(line1, sp);
            }
            return null;
        }

        /// <summary>
        /// Returns a unit vector perpendicular to vec. With Z near zero it turns vec by 90 degrees
        /// in the XY plane. Otherwise it fixes x = 1 and y = ±1 and solves x·vx + y·vy + z·vz = 0
        /// for z. Example: vec (0,0,1) gives y = -1 because vy equals vx, then z = 0, so the result
        /// is (1,-1,0)/√2.
        /// </summary>
        public static XYZ FindOrthogonalVector(this XYZ vec) {
            XYZ orthogonalVector;
            if (Math.Abs(vec.Z) < 1e-10) {
                orthogonalVector = new XYZ(vec.Y, -vec.X, 0).Normalize();
            } else {
                // Задаем два произвольных компонента
                double x = 1.0;
                double y = 1.0;
                if (Math.Abs(vec.Y - vec.X) < 1e-10) {
                    y = -y; // Чтобы избежать нулевого вектора
                }
                double z = (-vec.X * x - vec.Y * y) / vec.Z;
                orthogonalVector = new XYZ(x, y, z).Normalize();
            }
            return orthogonalVector;
        }
        /// <summary>
        /// Collinear when C lies within 1e-10 of the infinite line through A along B - A.
        /// </summary>
        public static bool ArePointsColinear(XYZ A, XYZ B, XYZ C) {
            var line = Line.CreateUnbound(A, B - A);
            return Math.Abs(line.Distance(C)) < 1e-10;
        }
        /// <summary>
        /// Draws curve as a model curve and recolours its line style. The sketch plane comes from
        /// three points on the curve: the ends and the middle for a bound curve, parameters -10, 0
        /// and 10 for an unbound one. When those points are collinear, as on any line, the middle
        /// point is pushed 1 unit sideways, so a straight line still lies in the plane. The colour
        /// is set on the line style's category, so it applies to every curve drawn in that style,
        /// not only this one.
        /// </summary>
        public static ModelCurve PrintModelCurve(this Document doc, Curve curve, byte R = 250, byte G = 10, byte B = 10) {
            XYZ point1;
            XYZ point2;
            XYZ point3;

            if (curve.IsBound) {
                point1 = curve.GetEndPoint(0);
                point2 = curve.Evaluate(0.5, true);
                point3 = curve.GetEndPoint(1);
            } else {
                point1 = curve.Evaluate(-10, false);
                point2 = curve.Evaluate(0, false);
                point3 = curve.Evaluate(10, false);
            }

            if (ArePointsColinear(point1, point2, point3)) {

                var vector = point3 - point1;
                vector = FindOrthogonalVector(vector);
                point2 = point2 + 1 * vector;
            }

            // Plane.CreateByThreePoints needs non-collinear points, which is why the middle point
            // is shifted above.
            var pl = Plane.CreateByThreePoints(point1, point2, point3);
            var sp = SketchPlane.Create(doc, pl);
            ModelCurve crv;
            if (doc.IsFamilyDocument) {
                crv = doc.FamilyCreate.NewModelCurve(curve, sp);
            } else {
                crv = doc.Create.NewModelCurve(curve, sp);
            }

            (crv.LineStyle as GraphicsStyle).GraphicsStyleCategory.LineColor = new Color(R, G, B);
            return crv;
        }
        /// <summary>
        /// One model curve and one sketch plane per input curve, all in the same colour.
        /// </summary>
        public static void PrintCurves(this Document doc, IEnumerable<Curve> curves, byte R = 250, byte G = 10, byte B = 10) {
            foreach (var curve in curves) {
                doc.PrintModelCurve(curve, R, G, B);
            }
        }
        /// <summary>
        /// Walks the loop with its iterator in loop order and draws each curve through
        /// PrintModelCurve.
        /// </summary>
        public static void PrintCurveLoop(this Document doc, CurveLoop loop, byte R = 250, byte G = 10, byte B = 10) {
            var iterator = loop.GetCurveLoopIterator();
            while (iterator.MoveNext()) {
                doc.PrintModelCurve(iterator.Current, R, G, B);
            }
        }
        /// <summary>
        /// Draws the three axes of tf from its origin with lengths 1, 2 and 3 for X, Y and Z so
        /// they can be told apart, all in the default red.
        /// </summary>
        public static void PrintCoordSys(this Document doc, Transform tf) {
            doc.PrintModelCurve(Line.CreateBound(tf.Origin, tf.Origin + tf.BasisX.Normalize()));
            doc.PrintModelCurve(Line.CreateBound(tf.Origin, tf.Origin + 2 * tf.BasisY.Normalize()));
            doc.PrintModelCurve(Line.CreateBound(tf.Origin, tf.Origin + 3 * tf.BasisZ.Normalize()));
        }
        /// <summary>
        /// Draws three unit lines from point along world X, Y and Z as a marker.
        /// </summary>
        public static void PrintPoint(this Document doc, XYZ point) {
            Transform tf = Transform.CreateTranslation(point);
            tf.BasisX = XYZ.BasisX;
            tf.BasisY = XYZ.BasisY;
            tf.BasisZ = XYZ.BasisZ;
            doc.PrintModelCurve(Line.CreateBound(tf.Origin, tf.Origin + tf.BasisX.Normalize()));
            doc.PrintModelCurve(Line.CreateBound(tf.Origin, tf.Origin + tf.BasisY.Normalize()));
            doc.PrintModelCurve(Line.CreateBound(tf.Origin, tf.Origin + tf.BasisZ.Normalize()));
        }

        /// <summary>
        /// Distance from point to the plane through pointOfPlane with the given normal, using Ax +
        /// By + Cz + D = 0 with D = -n·pointOfPlane. The result is divided by |n|, so the normal
        /// need not be unit length, and it is never negative. Example: normal (0,0,2), pointOfPlane
        /// (0,0,1) and point (5,5,4) give D = -2, |8 - 2| = 6, and 6 / 2 = 3.
        /// </summary>
        public static double GetPointToPlaneDistance(XYZ point, XYZ normal, XYZ pointOfPlane) {
            // Compute the distance between a point and a plane
            double planeA = normal.X;
            double planeB = normal.Y;
            double planeC = normal.Z;
            double planeD = -(planeA * pointOfPlane.X + planeB * pointOfPlane.Y + planeC * pointOfPlane.Z);
            double d = Math.Abs(planeA * point.X + planeB * point.Y + planeC * point.Z + planeD);
            double e = (double)Math.Sqrt(planeA * planeA + planeB * planeB + planeC * planeC);
            return d / e;
        }
        /// <summary>
        /// Solves n·(linePoint + t·dir) = n·planePoint for t. When n·dir is exactly zero, with the
        /// line parallel to the plane, it returns (-999,-999,-999), and callers must treat that
        /// value as no intersection. Example: plane point (0,0,2), normal Z, line from (1,1,0)
        /// along (0,0,1) gives t = 2 and the point (1,1,2).
        /// </summary>
        public static XYZ GetLinePlaneIntersection(XYZ planePoint, XYZ planeNormal, XYZ linePoint, XYZ lineDirection) {
            if (planeNormal.DotProduct(lineDirection) == 0) {
                return new XYZ(-999, -999, -999);
            }
            double t = (planeNormal.DotProduct(planePoint) - planeNormal.DotProduct(linePoint)) / planeNormal.DotProduct(lineDirection);
            return linePoint.Add(lineDirection.Multiply(t));
        }
        /// <summary>
        /// Same formula as the overload above, taking origin and normal from plane and origin and
        /// direction from line, with the same (-999,-999,-999) result when they are parallel.
        /// </summary>
        public static XYZ GetLinePlaneIntersection(this Plane plane, Line line) {
            if (plane.Normal.DotProduct(line.Direction) == 0) {
                return new XYZ(-999, -999, -999);
            }
            double t = (plane.Normal.DotProduct(plane.Origin) - plane.Normal.DotProduct(line.Origin)) / plane.Normal.DotProduct(line.Direction);
            return line.Origin.Add(line.Direction.Multiply(t));
        }

        public static XYZ ClonePoint(this XYZ point) {
            return new XYZ(point.X, point.Y, point.Z);
        }
        /// <summary>
        /// Returns a new point; the default z of 0 drops the point onto the XY plane.
        /// </summary>
        public static XYZ SetZ(this XYZ point, double z = 0) {
            return new XYZ(point.X, point.Y, z);
        }
        /// <summary>
        /// Moves lines, Hermite splines and arcs with a vertical normal to height z. Any other
        /// curve type, and an arc whose normal is not vertical, is returned unchanged. A bound line
        /// keeps its XY end points. An unbound line keeps its direction as is, so a sloped one
        /// stays sloped.
        /// </summary>
        public static Curve SetZ(this Curve curve, double z = 0) {
            if (curve is Line line) {
                if (line.IsBound) {
                    return Line.CreateBound(line.GetEndPoint(0).SetZ(z), line.GetEndPoint(1).SetZ(z));
                } else {
                    return Line.CreateUnbound(line.Origin.SetZ(z), line.Direction);
                }
            }
            if (curve is HermiteSpline hermiteSpline) {
                // The spline is rebuilt from its flattened control points only, so
                // HermiteSpline.Create works out new tangents instead of copying the old ones.
                return HermiteSpline.Create(hermiteSpline.ControlPoints.Select(a => a.SetZ(z)).ToList(), false);
            }
            if (curve is Arc arc) {
                if (arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || arc.Normal.IsAlmostEqualTo(-XYZ.BasisZ)) {
                    // Rebuilt from the start, end and middle at normalized parameters 0, 1 and
                    // 0.5, which keeps the radius and sweep of a horizontal arc.
                    return Arc.Create(arc.Evaluate(0, true).SetZ(z), arc.Evaluate(1, true).SetZ(z), arc.Evaluate(0.5, true).SetZ(z));
                }
            }
            return curve;
        }
        public static XYZ SetY(this XYZ point, double y = 0) {
            return new XYZ(point.X, y, point.Z);
        }

        public static XYZ SetX(this XYZ point, double x = 0) {
            return new XYZ(x, point.Y, point.Z);
        }
        /// <summary>
        /// The SetDiff methods add an offset to one coordinate, while SetX, SetY and SetZ replace
        /// it.
        /// </summary>
        public static XYZ SetDiffZ(this XYZ point, double z) {
            return new XYZ(point.X, point.Y, point.Z + z);
        }
        public static XYZ SetDiffY(this XYZ point, double y) {
            return new XYZ(point.X, point.Y + y, point.Z);
        }
        public static XYZ SetDiffX(this XYZ point, double x) {
            return new XYZ(point.X + x, point.Y, point.Z);
        }

        #endregion Common of Geometry

        #region Point

        /// <summary>
        /// Equals treats two points as the same when they are within _tolerance of each other, and
        /// null is never equal to anything, not even to null. Two points within the tolerance can
        /// fall on either side of any grid, so all points share one hash and Equals decides.
        /// </summary>
        public class XYZComparerWithTolerance : IEqualityComparer<XYZ> {
            /// <summary>
            /// Largest distance, inclusive, at which two points count as equal.
            /// </summary>
            private readonly double _tolerance;

            public XYZComparerWithTolerance(double tolerance) {
                _tolerance = tolerance;
            }

            public bool Equals(XYZ a, XYZ b) {
                if (a == null || b == null) return false;
                return a.DistanceTo(b) <= _tolerance;
            }

            public int GetHashCode(XYZ obj) {
                return 0;
            }
        }
        /// <summary>
        /// Groups items by their point through XYZComparerWithTolerance. Every hash is 0, so
        /// GroupBy compares each new key with existing group keys one by one. An item joins a group
        /// whose key, the point of that group's first item, is within tolerance. An item whose
        /// point is null never matches and gets its own group.
        /// </summary>
        public static IEnumerable<IGrouping<XYZ, TSource>> GroupByWithTolerance<TSource>(
                                    this IEnumerable<TSource> source,
                                    Func<TSource, XYZ> keySelector,
                                    double tolerance = 0.0026246719160104987) {
            var comparer = new XYZComparerWithTolerance(tolerance);
            return source.GroupBy(keySelector, comparer);
        }

        #endregion Point

        #region Line

        /// <summary>
        /// v0 and v2 run along each line, 10 units long, and v1 joins the two lines. The lines are
        /// skew exactly when these three vectors are not coplanar, which is tested by a determinant
        /// not almost zero at 1e-10. Parallel and intersecting lines both give false.
        /// </summary>
        public static bool IsSkewToLine(this Line lineA, Line lineB) {
            var lineAp0 = lineA.Origin;
            var lineAp1 = lineA.Origin + 10 * lineA.Direction;
            var lineBp0 = lineB.Origin;
            var lineBp1 = lineB.Origin + 10 * lineB.Direction;
            var v0 = lineAp0 - lineAp1;
            var v1 = lineAp1 - lineBp0;
            var v2 = lineBp0 - lineBp1;
            return !CCMath.IsAlmostZero(CCMath.Determinant(v0, v1, v2), 1e-10);
        }

        /// <summary>
        /// Parallel or antiparallel by IsAlmostEqualTo on the directions; coincident lines also
        /// count.
        /// </summary>
        public static bool IsParallelToLine(this Line lineA, Line lineB) {
            return lineA.Direction.IsAlmostEqualTo(lineB.Direction) || lineA.Direction.IsAlmostEqualTo(lineB.Direction.Negate());
        }

        /// <summary>
        /// Point on line1 closest to line2, both treated as infinite. w = v1 × v2 is the common
        /// perpendicular, and v3 = v2 × w is the normal of the plane that holds line2 and w. Line1
        /// meets that plane at t = ((p2 - p1)·v3) / (v1·v3). Null when the lines are parallel.
        /// Example: line1 along X through the origin and line2 along Y through (3,0,5) give w = Z,
        /// v3 = X, t = 3 and the point (3,0,0).
        /// </summary>
        public static XYZ NearestPointTo(this Line line1, Line line2) {
            XYZ p1 = line1.Origin;
            XYZ v1 = line1.Direction;
            XYZ p2 = line2.Origin;
            XYZ v2 = line2.Direction;
            XYZ w = v1.CrossProduct(v2);
            XYZ nearestPoint = null;
            if (!w.IsAlmostEqualTo(new XYZ())) {
                XYZ v3 = v2.CrossProduct(w);
                var p20_p10 = (p2 - p1);
                double numerator2 = p20_p10.DotProduct(v3);
                double denominator = v1.DotProduct(v3);
                nearestPoint = p1 + (numerator2 / denominator) * v1;
                return nearestPoint;
            }
            return nearestPoint;
        }

        /// <summary>
        /// Segment test: the point is on the segment when its distances to both ends add up to the
        /// length within tolerance, so points past the ends fail. Example: ends (0,0,0) and (4,0,0)
        /// with point (1,0,0) give 1 + 3 = 4, on the segment; point (5,0,0) gives 6, off it. A
        /// point off to the side is accepted farther from the segment near its middle than near its
        /// ends.
        /// </summary>
        public static bool IsPointOnLine(this Line line, XYZ point, double tolerance = 0.0001) {
            if (line == null || point == null)
                return false;
            var p0 = line.GetEndPoint(0);
            var p1 = line.GetEndPoint(1);
            var d1 = point.DistanceTo(p0);
            var d2 = point.DistanceTo(p1);
            var dSum = d1 + d2;
            var lineLength = p0.DistanceTo(p1);
            return Math.Abs(dSum - lineLength) <= tolerance;
        }

        #endregion Line

        #region Directions

        /// <summary>
        /// Unit vector from point1 toward point2, or null when the points are closer than
        /// 0.0026246719160104987.
        /// </summary>
        public static XYZ DirectionTo(this XYZ point1, XYZ point2) {
            return (point2.DistanceTo(point1) > 0.0026246719160104987) ? ((point2 - point1).Normalize()) : null;
        }

        #endregion Directions

        #region Faces

        /// <summary>
        /// Intersects curve c with plane p through a finite sheet. The start of c is projected onto
        /// p, and a loft between two lines on either side of that point spans a square of
        /// half-width c.Length along XVec and YVec. Points of c outside that square are not found.
        /// Passing doc also adds the sheet as a DirectShape in the OST_Parking category so it can
        /// be seen. Returns what Face.Intersect reports on Faces[0], which may be null.
        /// </summary>
        public static IntersectionResultArray PlaneCurveIntersection(this Plane p, Curve c, Document doc = null) {
            DistanceTo(p, c.GetEndPoint(0), out var origin);
            var line1 = Line.CreateBound(origin + (c.Length * (p.XVec + p.YVec)), origin + (c.Length * (p.XVec - p.YVec)));
            var line2 = Line.CreateBound(origin + (c.Length * (-p.XVec + p.YVec)), origin + (c.Length * (-p.XVec - p.YVec)));
            var loop1 = new CurveLoop();
            loop1.Append(line1);
            var loop2 = new CurveLoop();
            loop2.Append(line2);
            var solid = GeometryCreationUtilities.CreateLoftGeometry(new List<CurveLoop>() { loop1, loop2 }, new SolidOptions(ElementId.InvalidElementId, ElementId.InvalidElementId));
            if (doc != null) {
                var ds = DirectShape.CreateElement(doc, new ElementId(BuiltInCategory.OST_Parking));
                ds.SetShape(new List<GeometryObject>() { solid });
            }
            solid.Faces[0].Intersect(c, out var intersectionResultArray);
            return intersectionResultArray;
        }
        /// <summary>
        /// Extrudes the triangle 0.0032808398950131233 along its plane normal and returns Faces[0]
        /// of that thin solid. Null when Revit cannot build the lines, the plane or the extrusion,
        /// for example for collinear or coincident points.
        /// </summary>
        public static Face CreateFaceFromPoints(XYZ point1, XYZ point2, XYZ point3) {
            try {
                var line1 = Line.CreateBound(point1, point2);
                var line2 = Line.CreateBound(point2, point3);
                var line3 = Line.CreateBound(point3, point1);
                var loop = new CurveLoop();
                loop.Append(line1);
                loop.Append(line2);
                loop.Append(line3);
                var plane = Plane.CreateByThreePoints(point1, point2, point3);
                var solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { loop }, plane.Normal, 0.0032808398950131233);
                return solid.Faces[0];
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Signed distance along the plane normal, positive on the normal side, with projection set
        /// to the foot point on the plane. It moves point into the plane frame of origin, XVec,
        /// YVec and Normal, drops the local Z and maps the result back. Example: a plane at z = 2
        /// with normal +Z and point (1,1,5) give a local Z of 3, projection (1,1,2) and result 3.
        /// </summary>
        public static double DistanceTo(this Plane plane, XYZ point, out XYZ projection) {
            var transform = Transform.CreateTranslation(plane.Origin);
            transform.BasisX = plane.XVec.Normalize();
            transform.BasisY = plane.YVec.Normalize();
            transform.BasisZ = plane.Normal.Normalize();
            var q = transform.Inverse.OfPoint(point);
            projection = new XYZ(q.X, q.Y, 0);
            projection = transform.OfPoint(projection);
            return q.Z;
        }

        #endregion Faces

        #region Curve Loop

        /// <summary>
        /// Reorders curves in place so that each curve starts where the previous one ends, within
        /// 0.0001, reversing curves where needed. For each position i it searches the later curves
        /// for one whose start, or failing that whose end, touches the end of curve i, and moves it
        /// to i + 1, reversed in the second case. Any exception ends the sorting silently and
        /// leaves the list partly ordered.
        /// </summary>
        public static void SortCurvesContiguous(ref List<Curve> curves) {
            try {
                int numCurves = curves.Count;
                for (int i = 0; i < numCurves; i++) {
                    var P = curves[i].GetEndPoint(1);
                    XYZ Q = new XYZ();
                    // The last curve has no successor to look for, so found starts as true for it.
                    bool found = (i + 1 >= numCurves);
                    for (int j = i + 1; j < numCurves; j++) {
                        Q = curves[j].GetEndPoint(0);

                        // if Q (the start of curve 2) is close enough to P
                        // (the end of curve i), we found the next curve
                        //
                        if (0.0001 > Q.DistanceTo(P)) {
                            if (i + 1 != j) {
                                // we just need to swap j with i+1 
                                //
                                var tempCurve = curves[i + 1];
                                curves[i + 1] = curves[j];
                                curves[j] = tempCurve;
                            }
                            found = true;
                            break;
                        }

                        // we need to flip (CreateReversed) the current curve 
                        // before moving it 
                        //
                        Q = curves[j].GetEndPoint(1);
                        if (0.0001 > Q.DistanceTo(P)) {
                            // The matching curve goes to i + 1 reversed so that its old end
                            // becomes its start; the curve that was at i + 1 takes slot j.
                            if (i + 1 == j) {
                                curves[i + 1] = curves[j].CreateReversed();
                            } else {
                                var tempCurve = curves[i + 1];
                                curves[i + 1] = curves[j].CreateReversed();
                                curves[j] = tempCurve;
                            }
                            found = true;
                            break;
                        }
                    }

                    // if we exited the loop with found set to false,
                    // then we have a gap, and need to insert a line
                    // between curve i and curve i+1, where the new line
                    // connects the end of curve i to the beginning
                    // of curve i+1, We don't actually need to 
                    // do this, since the input to this routine 
                    // is guaranteed to be a valid loop
                    // 
                    if (!found) {
                        // we could flip the stored curves to adjust for the
                        // fact that we're prepending now rather than
                        // appending, but it is extra work (and the curves 
                        // need to be flipped back at the end), so we just 
                        // go through the list and swap all the current ones 
                        // and their draw-order partners
                        //
                        for (int swapIndex = 0; swapIndex < (i + 1) / 2; swapIndex++) {
                            // Pairs positions swapIndex and i - swapIndex and reverses both,
                            // flipping the chain built so far end to end; for i = 3 this swaps 0
                            // with 3 and 1 with 2.
                            var temp = curves[swapIndex];
                            curves[swapIndex] = curves[i - swapIndex].CreateReversed();
                            curves[i - swapIndex] = temp.CreateReversed();
                        }
                    }
                }
            } catch {

            }

        }
        /// <summary>
        /// Drops the points to Z 0, then moves each one along direction onto the plane through the
        /// first flattened point with normal direction, which lines them up across direction. The
        /// two ends of that row become first and last. Fewer than two points leave all three
        /// outputs null. With a nonzero z, first, last and allPoints are all given that height.
        /// </summary>
        public static void GetRightLeftPoints(this List<XYZ> points, XYZ direction, XYZ directionRight, out XYZ first, out XYZ last, out List<XYZ> allPoints, double z = 0) {
            first = null;
            last = null;
            allPoints = null;
            if (points == null || points.Count < 2) {
                return;
            }
            var pointsOrigin = points.Select(a => a.SetZ(0)).ToList();
            var lines = new List<XYZ>();
            foreach (var point1 in pointsOrigin) {
                lines.Add(GetLinePlaneIntersection(pointsOrigin.FirstOrDefault(), direction, point1, direction));
            }
            var first1 = lines.FirstOrDefault();
            // last is the point farthest from the first projected point, and first is then the
            // point farthest from last. For points on one line, this two-pass pick finds both true
            // ends.
            var last1 = lines.OrderBy(a => a.DistanceTo(first1)).LastOrDefault();
            first1 = lines.OrderBy(a => a.DistanceTo(last1)).LastOrDefault();
            first = first1;
            last = last1;
            double distanceHalf = first.DistanceTo(last) / 2;
            if ((last + distanceHalf * directionRight).DistanceTo(first) <= distanceHalf) {
                var temp = last;
                last = first;
                first = temp;
            }
            // Copied to a local because a lambda cannot capture an out parameter.
            var firstPoint = first;
            if (z == 0) {
                // allPoints holds the projected points ordered by distance from first.
                allPoints = lines.OrderBy(a => a.DistanceTo(firstPoint)).ToList();
            } else {
                allPoints = lines.OrderBy(a => a.DistanceTo(firstPoint)).Select(a => a.SetZ(z)).ToList();
                first = first.SetZ(z);
                last = last.SetZ(z);
            }
        }
        /// <summary>
        /// Distance from the plane along its normal, positive on the normal side; Revit plane
        /// normals are unit length, so this is a true distance.
        /// </summary>
        public static double SignedDistanceTo(this Plane plane, XYZ p) {
            var v = p - plane.Origin;
            return plane.Normal.DotProduct(v);
        }

        /// <summary>
        /// Foot of the perpendicular from p onto the plane.
        /// </summary>
        public static XYZ ProjectOnto(this Plane plane, XYZ p) {
            var d = plane.SignedDistanceTo(p);
            return p - d * plane.Normal;
        }

        /// <summary>
        /// Same procedure as GetRightLeftPoints, but the points are projected straight onto the
        /// plane through the first input point with normal direction, keeping their height instead
        /// of being flattened to Z 0 first.
        /// </summary>
        public static void GetRightLeftPointsNew(this List<XYZ> points, XYZ direction, XYZ directionRight, out XYZ first, out XYZ last, out List<XYZ> allPoints, double z = 0) {
            first = null;
            last = null;
            allPoints = null;
            if (points == null || points.Count < 2) {
                return;
            }
            var defPlane = Plane.CreateByNormalAndOrigin(direction, points.FirstOrDefault());
            var pointsOrigin = points.Select(a => defPlane.ProjectOnto(a)).ToList();
            var first1 = pointsOrigin.FirstOrDefault();
            var last1 = pointsOrigin.OrderBy(a => a.DistanceTo(first1)).LastOrDefault();
            first1 = pointsOrigin.OrderBy(a => a.DistanceTo(last1)).LastOrDefault();
            first = first1;
            last = last1;
            double distanceHalf = first.DistanceTo(last) / 2;
            if ((last + distanceHalf * directionRight).DistanceTo(first) <= distanceHalf) {
                var temp = last;
                last = first;
                first = temp;
            }
            var firstPoint = first;
            if (z == 0) {
                allPoints = pointsOrigin.OrderBy(a => a.DistanceTo(firstPoint)).ToList();
            } else {
                allPoints = pointsOrigin.OrderBy(a => a.DistanceTo(firstPoint)).Select(a => a.SetZ(z)).ToList();
                first = first.SetZ(z);
                last = last.SetZ(z);
            }
        }

        /// <summary>
        /// Result of SortAndAlignPoints: the sorted pairs of object and projected point, the first
        /// and last of that order, and the objects split by which side of the end-to-end line they
        /// fall on.
        /// </summary>
        public class SortedPointResult<T> {
            public List<PointResult<T>> ObjectsTransformedAndOriginal { get; set; }
            public T LeftmostOriginal { get; set; }
            public T LeftmostTransformed { get; set; }
            public T RightmostOriginal { get; set; }
            public T RightmostTransformed { get; set; }
            public List<T> LeftPoints { get; set; }
            public List<T> RightPoints { get; set; }
        }

        /// <summary>
        /// An input object paired with its point projected onto the plane through the world origin
        /// with normal planeNormal.
        /// </summary>
        public class PointResult<T> {
            public T Original { get; set; }
            public XYZ TransformedPoint { get; set; }
        }

        /// <summary>
        /// Projects each object's point onto the plane through the origin with normal planeNormal,
        /// sorts by position along sortDirection, and takes the first and last as leftmost and
        /// rightmost. Each point is sorted into a side by the sign of ((p - mid) ×
        /// dirLR)·planeNormal. Example: normal Z, sortDirection X and points (0,0), (4,0), (2,1)
        /// give mid (2,0), and the cross product for (2,1) is -1, so it goes to RightPoints. An
        /// empty input throws at First().
        /// </summary>
        public static SortedPointResult<T> SortAndAlignPoints<T>(
            this List<T> objects,
            Func<T, XYZ> pointSelector,
            XYZ planeNormal,
            XYZ sortDirection) {
            // Normalizing makes the sort key a true length along sortDirection and keeps the side
            // test unscaled.
            sortDirection = sortDirection.Normalize();
            planeNormal = planeNormal.Normalize();
            List<PointResult<T>> pointObjects =
            objects
                .Select(obj => new {
                    Original = obj,
                    Projected = ProjectPointToPlane(
                        pointSelector(obj),
                        planeNormal)
                })
                .Select(o => new PointResult<T> {
                    Original = o.Original,
                    TransformedPoint = o.Projected
                })
                .OrderBy(o => o.TransformedPoint.DotProduct(sortDirection))
                .ToList();


            PointResult<T> leftmost = pointObjects.First();
            PointResult<T> rightmost = pointObjects.Last();

            XYZ leftmostPoint = leftmost.TransformedPoint;
            XYZ rightmostPoint = rightmost.TransformedPoint;

            // Вычисляем среднюю точку
            XYZ midPoint = (leftmostPoint + rightmostPoint) / 2.0;

            // Вычисляем направление от leftmostPoint к rightmostPoint
            XYZ dirLR = (rightmostPoint - leftmostPoint).Normalize();

            // Проходим по всем точкам и определяем, на какой стороне они находятся
            List<T> leftPoints = new List<T>();
            List<T> rightPoints = new List<T>();

            foreach (var obj in pointObjects) {
                XYZ p = obj.TransformedPoint;
                // Вычисляем векторное произведение для проверки где находится текущая точка
                var cross = (p - midPoint).CrossProduct(dirLR).DotProduct(planeNormal);

                // A point with cross exactly 0 goes to neither list; this is always true of the
                // two extremes, whose offsets from the midpoint run along dirLR.
                if (cross > 0)
                    leftPoints.Add(obj.Original);
                else if (cross < 0)
                    rightPoints.Add(obj.Original);
            }

            return new SortedPointResult<T>() {
                ObjectsTransformedAndOriginal = pointObjects,
                LeftmostOriginal = leftmost.Original,
                LeftmostTransformed = leftmost.Original,
                RightmostOriginal = rightmost.Original,
                RightmostTransformed = rightmost.Original,
                LeftPoints = leftPoints,
                RightPoints = rightPoints
            };
        }
        /// <summary>
        /// Removes the component along planeNormal, which projects onto the plane through the world
        /// origin; the normal is normalized again so the method also works when called alone.
        /// </summary>
        private static XYZ ProjectPointToPlane(XYZ point, XYZ planeNormal) {
            planeNormal = planeNormal.Normalize();
            double d = point.DotProduct(planeNormal);
            return point - d * planeNormal;
        }
        /// <summary>
        /// Extension form. The list is a reference type, so the in-place reordering done by the ref
        /// overload is seen by the caller, even though the ref only rebinds this method's
        /// parameter.
        /// </summary>
        public static void SortCurvesContiguous(this List<Curve> curves) {
            SortCurvesContiguous(ref curves);
        }
        #endregion Curve Loop

        #region Polygon

        /// <summary>
        /// Monotone chain convex hull in the XY plane, ignoring Z. It sorts the caller's list in
        /// place by X, then Y. The lower hull is built left to right and the upper hull right to
        /// left, popping while the last turn is not counterclockwise. The result lists the hull
        /// vertices counterclockwise from the lowest-X point. Interior points and points lying on
        /// hull edges are left out, and null or a single point comes back as is.
        /// </summary>
        public static List<XYZ> SortPointsCircle(this List<XYZ> points) {
            if (points == null) {
                return null;
            }
            if (points.Count() <= 1) {
                return points;
            }
            var n = points.Count();
            var k = 0;
            // H has room for 2n entries, enough for both passes; k is the current hull length.
            var H = new List<XYZ>(new XYZ[2 * n]);
            points.Sort((a, b) => (a.X == b.X) ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X));
            for (int i = 0; i < n; ++i) {
                while (k >= 2 && cross(H[k - 2], H[k - 1], points[i]) <= 0) {
                    k--;
                }
                H[k++] = points[i];
            }
            // t = k + 1 stops the upper pass from popping into the finished lower hull.
            for (int i = n - 2, t = k + 1; i >= 0; i--) {
                while (k >= t && cross(H[k - 2], H[k - 1], points[i]) <= 0) {
                    k--;
                }
                H[k++] = points[i];
            }
            // The last point added repeats the first, so k - 1 entries are kept. Example: the
            // square (0,0), (1,0), (1,1), (0,1) plus (0.5,0.5) gives (0,0), (1,0), (1,1), (0,1).
            return H.Take(k - 1).ToList();
        }
        /// <summary>
        /// Z of (A - O) × (B - O): positive when O, A, B turn counterclockwise in XY, zero when
        /// they are collinear.
        /// </summary>
        private static double cross(XYZ O, XYZ A, XYZ B) {
            return (A.X - O.X) * (B.Y - O.Y) - (A.Y - O.Y) * (B.X - O.X);
        }
        #endregion Polygon

        #region HermiteSpline

        /// <summary>
        /// Samples each curve at part evenly spaced parameters from its start, plus its end. Any
        /// sample within 0.0026246719160104987 of a point already collected from any curve is
        /// skipped. One non-periodic Hermite spline is then fitted through the samples in list
        /// order, so a shared end of consecutive curves appears once. The curves need to be in
        /// contiguous order, for example after SortCurvesContiguous.
        /// </summary>
        public static HermiteSpline ConvertToHermiteSpline(this List<Curve> curves, int part = 30) {
            var points = new List<XYZ>();
            foreach (var curve in curves) {
                // Projecting each end point onto the curve gives its raw parameter, so sampling
                // uses the curve's own parameter range; n is the step, |end - start| / part.
                var intersect1 = curve.Project(curve.GetEndPoint(0));
                var intersect2 = curve.Project(curve.GetEndPoint(1));
                var n = Math.Abs((intersect1.Parameter - intersect2.Parameter) / part);
                for (int i = 0; i < part; i++) {
                    var point = curve.Evaluate(intersect1.Parameter + i * n, false);
                    if (points.FirstOrDefault(a => a.DistanceTo(point) < 0.0026246719160104987) == null) {
                        points.Add(point);
                    }
                }
                // The loop stops one step short of the end, so the end point is added here.
                var point1 = curve.Evaluate(intersect2.Parameter, false);
                if (points.FirstOrDefault(a => a.DistanceTo(point1) < 0.0026246719160104987) == null) {
                    points.Add(point1);
                }
            }
            return HermiteSpline.Create(points, false);
        }
        /// <summary>
        /// Midline between two splines. Both are sampled at part steps, and each pair of samples is
        /// averaged. A spline is fitted through the averages plus the average of the two end
        /// points, skipping any point within 0.0026246719160104987 of one already kept. i · Length
        /// / part is used as a raw parameter because normalized is false. Sample i of one spline is
        /// paired with sample i of the other, so both splines should run the same way.
        /// </summary>
        public static HermiteSpline GetCenterHermiteSpline(HermiteSpline hs1, HermiteSpline hs2, int part = 100) {
            var points = new List<XYZ>();
            var addition1 = hs1.Length / part;
            var addition2 = hs2.Length / part;
            for (int i = 0; i < part; i++) {
                var point1 = hs1.Evaluate(i * addition1, false);
                var point2 = hs2.Evaluate(i * addition2, false);
                var point = (point1 + point2) / 2;
                if (points.FirstOrDefault(a => a.DistanceTo(point) < 0.0026246719160104987) == null) {
                    points.Add(point);
                }
            }
            var end1 = hs1.Evaluate(hs1.Length, false);
            var end2 = hs2.Evaluate(hs2.Length, false);
            var pointEnd = (end1 + end2) / 2;
            if (points.FirstOrDefault(a => a.DistanceTo(pointEnd) < 0.0026246719160104987) == null) {
                points.Add(pointEnd);
            }
            return HermiteSpline.Create(points, false);
        }

        /// <summary>
        /// Works in the plane frame: both lines are flattened onto the plane by dropping their
        /// local Z, made infinite and intersected there. If they cross, a line through the crossing
        /// along the plane normal is intersected with lineA. The result is the point on lineA that
        /// lies over the crossing of the two flattened lines. Null when the flattened lines do not
        /// cross or either intersection reports no Overlap.
        /// </summary>
        public static XYZ FindClosestPointToLineWithRespectToPlane(this Line lineA, Line lineB, Plane plane) {
            var transform = Transform.CreateTranslation(plane.Origin);
            transform.BasisX = plane.XVec.Normalize();
            transform.BasisY = plane.YVec.Normalize();
            transform.BasisZ = plane.Normal.Normalize();
            XYZ lineAp0;
            XYZ lineAp1;
            if (lineA.IsBound) {
                // SetZ() zeroes the local Z, which projects the point onto the plane in plane
                // coordinates.
                lineAp0 = transform.Inverse.OfPoint(lineA.GetEndPoint(0)).SetZ();
                lineAp1 = transform.Inverse.OfPoint(lineA.GetEndPoint(1)).SetZ();
            } else {
                lineAp0 = transform.Inverse.OfPoint(lineA.Origin).SetZ();
                lineAp1 = transform.Inverse.OfPoint(lineA.Origin + lineA.Direction).SetZ();
            }
            XYZ lineBp0;
            XYZ lineBp1;
            if (lineB.IsBound) {
                lineBp0 = transform.Inverse.OfPoint(lineB.GetEndPoint(0)).SetZ();
                lineBp1 = transform.Inverse.OfPoint(lineB.GetEndPoint(1)).SetZ();
            } else {
                lineBp0 = transform.Inverse.OfPoint(lineB.Origin).SetZ();
                lineBp1 = transform.Inverse.OfPoint(lineB.Origin + lineB.Direction).SetZ();
            }
            // Back to model coordinates, now lying in the plane.
            lineAp0 = transform.OfPoint(lineAp0);
            lineAp1 = transform.OfPoint(lineAp1);
            lineBp0 = transform.OfPoint(lineBp0);
            lineBp1 = transform.OfPoint(lineBp1);
            var tempLine = Line.CreateBound(lineAp0, lineAp1);
            tempLine.MakeUnbound();
            var lineTemp1 = Line.CreateBound(lineBp0, lineBp1);
            lineTemp1.MakeUnbound();
            if (tempLine.Intersect(lineTemp1, out var intersect) == SetComparisonResult.Overlap) {
                if (!intersect.IsEmpty) {
                    var tempLine2 = Line.CreateUnbound(intersect[0].XYZPoint, plane.Normal);
                    // lineA is rebuilt unbounded so the point is found even beyond lineA's ends.
                    tempLine = Line.CreateUnbound(lineA.Origin, lineA.Direction);
                    if (tempLine2.Intersect(tempLine, out intersect) == SetComparisonResult.Overlap) {
                        if (!intersect.IsEmpty) {
                            return intersect[0].XYZPoint;
                        }
                    }
                }
            }
            return null;
        }
        #endregion  HermiteSpline

        #region Solids

        /// <summary>
        /// First solid with positive volume from the element's default geometry. With instances
        /// present, only the first GeometryInstance is searched. The element's own solids are used
        /// only if that instance has no solids at all, so an instance with only zero-volume solids
        /// gives null. After any exception, including when there is no geometry, it retries the
        /// top-level solids and returns null if that fails too.
        /// </summary>
        public static Solid GetSolid(this Element e) {
            var geometryElement = e.get_Geometry(new Options());
            Solid solid;
            try {
                if (geometryElement.OfType<GeometryInstance>().Count() == 0) {
                    solid = geometryElement.OfType<Solid>().FirstOrDefault((Solid a) => a.Volume > 0.0);
                } else {
                    IEnumerable<Solid> source = geometryElement.OfType<GeometryInstance>().FirstOrDefault().GetInstanceGeometry().OfType<Solid>();
                    if (source.Count() == 0 && geometryElement.OfType<Solid>().Count() != 0) {
                        solid = geometryElement.OfType<Solid>().FirstOrDefault((Solid a) => a.Volume > 0.0);
                    } else {
                        solid = source.FirstOrDefault((Solid a) => a.Volume > 0.0);
                    }
                }
            } catch (Exception ex) {
                try {
                    solid = geometryElement.OfType<Solid>().FirstOrDefault((Solid a) => a.Volume > 0.0);
                    return solid;
                } catch (Exception ex2) {
                }
                return null;
            }
            return solid;
        }

        /// <summary>
        /// Returns the first top-level solid with positive volume. If there is none, the result is
        /// the last geometry object cast to Solid: a zero-volume solid if that is the last item,
        /// otherwise null. Instances are not looked into.
        /// </summary>
        public static Solid GetSolid(this Element el, Options o) {
            var geometryElement = el.get_Geometry(o);
            Solid solid = null;
            foreach (GeometryObject item in geometryElement) {
                solid = item as Solid;
                if (solid != null && solid.Volume > 0) break;
            }
            return solid;
        }
        /// <summary>
        /// Transformed copy of the solid from GetSolid(el, o), or null when there is none.
        /// </summary>
        public static Solid GetSolid(this Element el, Options o, Transform transform) {
            var solid = GetSolid(el, o);
            if (solid == null)
                return solid;
            return SolidUtils.CreateTransformed(solid, transform);
        }
        /// <summary>
        /// Collects top-level solids and the solids of each GeometryInstance. Instances give
        /// instance geometry in model coordinates by default, or symbol geometry in the family's
        /// own coordinates with asSymbol. Instances nested inside instance geometry are not opened.
        /// volume0 also keeps zero-volume solids. getSubComponent recurses into a FamilyInstance's
        /// subcomponents with the same settings. No geometry gives an empty list.
        /// </summary>
        public static List<Solid> GetSolids(this Element el, Options o, bool volume0 = false, bool asSymbol = false, bool getSubComponent = false) {
            var geometryElement = el.get_Geometry(o);
            List<Solid> solids = [];
            if (geometryElement == null)
                return solids;

            foreach (var obj in geometryElement) {
                if (obj is GeometryInstance geometryInstance) {
                    if (!asSymbol) {
                        foreach (GeometryObject solidFrom in geometryInstance.GetInstanceGeometry()) {
                            if (solidFrom is Solid solid1 && (solid1.Volume > 0 || volume0)) {
                                solids.Add(solid1);
                            }

                        }
                    } else {
                        foreach (GeometryObject solidFrom in geometryInstance.GetSymbolGeometry()) {
                            if (solidFrom is Solid solid1 && (solid1.Volume > 0 || volume0)) {
                                solids.Add(solid1);
                            }

                        }
                    }


                } else {
                    if (obj is Solid solid1 && (solid1.Volume > 0 || volume0)) {
                        solids.Add(solid1);
                    }
                }
            }
            if (getSubComponent) {
                var fi = el as FamilyInstance;
                if (fi != null) {
                    var ids = fi.GetSubComponentIds().ToList();
                    if (ids.Count > 0) {
                        foreach (var id in ids) {
                            solids.AddRange(Elements.GetElement(id, el.Document).GetSolids(o, volume0, asSymbol, getSubComponent));
                        }
                    }
                }
            }
            return solids;
        }
        /// <summary>
        /// GetSolids without subcomponents, each solid copied through transform.
        /// </summary>
        public static List<Solid> GetSolids(this Element el, Options o, Transform transform, bool volume0 = false, bool asSymbol = false) {
            var solids = GetSolids(el, o, volume0, asSymbol);
            return solids.Select(a => SolidUtils.CreateTransformed(a, transform)).ToList();
        }
        /// <summary>
        /// Both end points of each edge of each solid from GetSolids with default Options, so
        /// corners repeat: a box gives 12 edges, 24 points and each corner three times. A solid
        /// without edges is first split with SolidUtils.SplitVolumes, and the edges of its pieces
        /// are used.
        /// </summary>
        public static List<XYZ> GetPointsFromSolids(this Element e) {
            var solids = GetSolids(e, new Options());
            List<XYZ> pointsOriginal = [];
            if (solids.Count > 0) {
                foreach (var solid in solids) {
                    if (solid.Edges.OfType<Edge>().Count() == 0) {
                        var solidsSplited = SolidUtils.SplitVolumes(solid).ToList();
                        foreach (var solidSplited in solidsSplited) {
                            foreach (var edge in solidSplited.Edges.OfType<Edge>()) {
                                var edgeCurver = edge.AsCurve();
                                pointsOriginal.Add(edgeCurver.GetEndPoint(0));
                                pointsOriginal.Add(edgeCurver.GetEndPoint(1));
                            }
                        }

                    } else {
                        foreach (var edge in solid.Edges.OfType<Edge>()) {
                            var edgeCurver = edge.AsCurve();
                            pointsOriginal.Add(edgeCurver.GetEndPoint(0));
                            pointsOriginal.Add(edgeCurver.GetEndPoint(1));
                        }
                    }

                }
            }
            return pointsOriginal;
        }
        #endregion Solids

        #region Lines

        /// <summary>
        /// First Line among the element's top-level geometry in that view, or null.
        /// </summary>
        public static Line GetLineGeometry(this Element e, Autodesk.Revit.DB.View view) {
            var lines = GetLinesGeometry(e, view);
            if (lines != null) {
                return lines.FirstOrDefault();
            }
            return null;
        }
        /// <summary>
        /// Reads geometry as seen in view, with references and non-visible objects included, and
        /// keeps only top-level Line objects; instance geometry is not searched. Null when reading
        /// fails, including when get_Geometry returns null.
        /// </summary>
        public static List<Line> GetLinesGeometry(this Element e, Autodesk.Revit.DB.View view) {
            var geometryElement = e.get_Geometry(new Options() { ComputeReferences = true, IncludeNonVisibleObjects = true, View = view });
            try {
                return geometryElement.OfType<Line>().ToList();
            } catch (Exception exc) {
            }
            return null;
        }
        /// <summary>
        /// Model-context version. When the top level has no lines, it looks into the first geometry
        /// object if that object is a GeometryInstance. It always returns a list, which is empty
        /// for a null element or on failure.
        /// </summary>
        public static List<Line> GetLinesGeometry(this Element e) {
            if (e == null)
                return new List<Line>();
            var geometryElement = e.get_Geometry(new Options() { ComputeReferences = true, IncludeNonVisibleObjects = true });
            try {
                var list = geometryElement.OfType<Line>().ToList();
                if (list.Count == 0) {
                    var fi = geometryElement.FirstOrDefault() as GeometryInstance;
                    if (fi != null) {
                        list = fi.GetInstanceGeometry().OfType<Line>().ToList();
                    }
                }
                return list;
            } catch (Exception exc) { }
            return new List<Line>();
        }
        /// <summary>
        /// All curves at the top level and in instance geometry one level deep; the default Options
        /// leave out references and hidden objects.
        /// </summary>
        public static List<Curve> GetCurves(this Element el, Options o = null) {
            if (o == null) {
                o = new Options();
                o.ComputeReferences = false;
                o.IncludeNonVisibleObjects = false;
            }
            var geometryElement = el.get_Geometry(o);
            List<Curve> lines = [];
            foreach (GeometryObject item in geometryElement) {
                if (item is GeometryInstance geometryInstance) {
                    foreach (GeometryObject obj in geometryInstance.GetInstanceGeometry()) {
                        if (obj is Curve obj1)
                            lines.Add(obj1);
                    }
                } else {
                    if (item is Curve obj1)
                        lines.Add(obj1);
                }
            }
            return lines;
        }

        /// <summary>
        /// Same monotone chain hull as SortPointsCircle, using the public Cross, and it also sorts
        /// the caller's list in place.
        /// </summary>
        public static List<XYZ> GetConvexHull(this List<XYZ> points) {
            if (points == null) {
                return null;
            }
            if (points.Count() <= 1) {
                return points;
            }
            var n = points.Count();
            var k = 0;
            var H = new List<XYZ>(new XYZ[2 * n]);
            points.Sort((a, b) => (a.X == b.X) ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X));
            for (int i = 0; i < n; ++i) {
                while (k >= 2 && Cross(H[k - 2], H[k - 1], points[i]) <= 0) {
                    k--;
                }
                H[k++] = points[i];
            }
            for (int i = n - 2, t = k + 1; i >= 0; i--) {
                while (k >= t && Cross(H[k - 2], H[k - 1], points[i]) <= 0) {
                    k--;
                }
                H[k++] = points[i];
            }
            return H.Take(k - 1).ToList();
        }
        /// <summary>
        /// Z of (A - O) × (B - O) in XY, as in cross.
        /// </summary>
        public static double Cross(XYZ O, XYZ A, XYZ B) {
            return (A.X - O.X) * (B.Y - O.Y) - (A.Y - O.Y) * (B.X - O.X);
        }

        /// <summary>
        /// Area in XY from the trapezoid sum (x2 - x1)(y2 + y1) over the closed ring, halved.
        /// Math.Abs makes the result unsigned, so vertex order does not change it. Example: (0,0),
        /// (1,0), (1,1), (0,1) give terms 0, 0, -2, 0, a sum of -2 and a result of 1. An empty list
        /// gives 0.
        /// </summary>
        public static double SignedPolygonArea(this List<XYZ> points2) {
            if (points2.Count == 0) {
                return 0;
            }
            // A copy with the first point appended to close the ring; the input list is unchanged.
            var points = new List<XYZ>(points2) { points2[0] };
            return Math.Abs(points.Take(points.Count - 1).Select((p, i) => (points[i + 1].X - p.X) * (points[i + 1].Y + p.Y)).Sum() / 2);
        }
        #endregion Lines

        /// <summary>
        /// True when some curve is met at least 0.0001 away from both of its ends by another curve,
        /// so it is cut through its interior; meetings only at end points do not count. Only the
        /// first intersection point of each pair is checked. Every pair is tested in both orders,
        /// so n curves mean n(n - 1) Intersect calls.
        /// </summary>
        public static bool IsCurvesCut(this List<Curve> curves) {
            foreach (var curve in curves) {
                foreach (var lineSecond in curves) {
                    if (lineSecond != curve) {
                        curve.Intersect(lineSecond, out var intersectionResultArray);
                        if (intersectionResultArray != null) {
                            if (intersectionResultArray.Size > 0) {
                                var intersectionResult = intersectionResultArray.OfType<IntersectionResult>().FirstOrDefault();
                                if (curve.GetEndPoint(0).DistanceTo(intersectionResult.XYZPoint) >= 0.0001 &&
                                    curve.GetEndPoint(1).DistanceTo(intersectionResult.XYZPoint) >= 0.0001) {

                                    return true;
                                }

                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Creates a DirectShape in category bic that holds the solid; the overloads below do the
        /// same for a geometry list, a solid list and a single curve.
        /// </summary>
        public static DirectShape CreateDirectShape(this Solid solid, Document doc, BuiltInCategory bic = BuiltInCategory.OST_GenericModel) {
            var ds = DirectShape.CreateElement(doc, new ElementId(bic));
            ds.SetShape(new List<GeometryObject>() { solid });
            return ds;
        }
        public static DirectShape CreateDirectShape(this IList<GeometryObject> obj, Document doc, BuiltInCategory bic = BuiltInCategory.OST_GenericModel) {
            var ds = DirectShape.CreateElement(doc, new ElementId(bic));
            ds.SetShape(obj);
            return ds;
        }
        public static DirectShape CreateDirectShape(this IList<Solid> obj, Document doc, BuiltInCategory bic = BuiltInCategory.OST_GenericModel) {
            var ds = DirectShape.CreateElement(doc, new ElementId(bic));
            ds.SetShape(new List<GeometryObject>(obj));
            return ds;
        }
        public static DirectShape CreateDirectShape(this Curve curve, Document doc, BuiltInCategory bic = BuiltInCategory.OST_GenericModel) {
            var ds = DirectShape.CreateElement(doc, new ElementId(bic));
            ds.SetShape(new List<GeometryObject>() { curve });
            return ds;
        }
        /// <summary>
        /// Both lines are made unbound from their origin and direction, so the result is where the
        /// infinite lines cross, even outside the segments; null unless Revit reports Overlap.
        /// </summary>
        public static XYZ LineIntersection(this Line line1, Line line2) {
            Line lIndefinite;
            if (line1.IsBound) lIndefinite = Line.CreateUnbound(line1.Origin, line1.Direction);
            else lIndefinite = line1;
            Line tIndefinite;
            if (line2.IsBound) tIndefinite = Line.CreateUnbound(line2.Origin, line2.Direction);
            else tIndefinite = line2;
            if (lIndefinite.Intersect(tIndefinite, out var intersect) == SetComparisonResult.Overlap) {
                return intersect[0].XYZPoint;
            } else return null;
        }
        /// <summary>
        /// First intersection of the curves as given, within their bounds; null unless the result
        /// is Overlap.
        /// </summary>
        public static XYZ CurveIntersect(this Curve line1, Curve line2) {
            if (line1.Intersect(line2, out var intersect) == SetComparisonResult.Overlap) {
                return intersect[0].XYZPoint;
            } else return null;
        }

        /// <summary>
        /// Z axis for any 3D view, otherwise the active view's ViewDirection, which points from the
        /// view toward the viewer.
        /// </summary>
        public static XYZ GetActiveViewNormal(this Document doc) {
            if (doc.ActiveView is Autodesk.Revit.DB.View3D) {
                return XYZ.BasisZ;
            } else {
                return doc.ActiveView.ViewDirection;
            }
        }
        /// <summary>
        /// Picks the sign of direction that points toward nearPoint by stepping half the
        /// origin-to-nearPoint distance both ways and keeping the closer end. Example: origin
        /// (0,0,0), direction X and nearPoint (2,1,0) give a step of about 1.118, distances of
        /// about 1.33 for +X and 3.27 for -X, so X is returned. A tie returns -direction.
        /// </summary>
        public static XYZ GetDirectionToNearPointNotInOneLineFromoriginPoint(this XYZ OriginPoint, XYZ direction, XYZ nearPoint) {
            var length = OriginPoint.DistanceTo(nearPoint) / 2;
            var firstPoint1 = OriginPoint + direction * length;
            var firstPoint2 = OriginPoint - direction * length;
            if (firstPoint1.DistanceTo(nearPoint) < firstPoint2.DistanceTo(nearPoint)) {
                return direction;
            } else {
                return -direction;
            }
        }
        /// <summary>
        /// True when point lies on the segment from l to p: the distance from l to p equals the sum
        /// of point's distances to both ends within tolerance, the same test as IsPointOnLine.
        /// </summary>
        public static bool IsInLine(this XYZ point, XYZ l, XYZ p, double tolerance = 0.001) {
            var lp = l.DistanceTo(p);
            var pp = point.DistanceTo(p);
            var lpp = l.DistanceTo(point);
            return Math.Abs(lp - pp - lpp) < tolerance;
        }
        /// <summary>
        /// Runs Revit's BuildingEnvelopeAnalyzer without analysing enclosed space volumes, using a
        /// grid cell of gridSizeInmm divided by 304.8, the millimetres in a foot. It returns the
        /// walls among the bounding elements: host walls from this document and walls from linked
        /// documents, found through their RevitLinkInstance. Linked walls belong to the link's
        /// document. An empty list comes back when the analyzer is null or finds no bounding
        /// elements.
        /// </summary>
        public static List<Wall> GetOuterWalls(this Document doc, double gridSizeInmm = 1000) {
            var buildingEnvelopeAnalyzerOptions = new BuildingEnvelopeAnalyzerOptions();
            buildingEnvelopeAnalyzerOptions.AnalyzeEnclosedSpaceVolumes = false;
            buildingEnvelopeAnalyzerOptions.OptimizeGridCellSize = true;
            buildingEnvelopeAnalyzerOptions.GridCellSize = gridSizeInmm / 304.8;
            List<Wall> wallsHost = [];
            var buildingEnvelopeAnalyzer = BuildingEnvelopeAnalyzer.Create(doc, buildingEnvelopeAnalyzerOptions);
            if (buildingEnvelopeAnalyzer != null) {
                var linkElementIds = buildingEnvelopeAnalyzer.GetBoundingElements();
                if (linkElementIds.Count == 0) {
                    return new List<Wall>();
                }
                foreach (var linkElementId in linkElementIds) {
                    // A LinkElementId names either a host element or an element inside a link
                    // instance; the host id is checked first.
                    if (linkElementId.HostElementId != ElementId.InvalidElementId) {
                        if (doc.GetElement(linkElementId.HostElementId) is Wall wall) {
                            if (wall != null) {
                                wallsHost.Add(wall);
                            }
                        }
                    } else if (linkElementId.LinkedElementId != ElementId.InvalidElementId) {
                        if (doc.GetElement(linkElementId.LinkInstanceId) is RevitLinkInstance doc2) {
                            if (doc2 != null) {
                                var element = doc2.GetLinkDocument().GetElement(linkElementId.LinkedElementId);
                                if (element is Wall) {
                                    wallsHost.Add(element as Wall);
                                }
                            }
                        }
                    }
                }
            }
            return wallsHost;
        }
    }
}
