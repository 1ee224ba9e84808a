// Stand-in for the Revit API (not Autodesk's code): vector, transform and curve maths that
// SydeNia calls, computed for real. Lengths are in feet, angles in radians, as in Revit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() : this(0, 0, 0) { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ Zero => new XYZ();
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);
        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);
        public XYZ Normalize() { var l = GetLength(); return l == 0 ? this : this / l; }
        public double DotProduct(XYZ o) => X * o.X + Y * o.Y + Z * o.Z;
        public XYZ CrossProduct(XYZ o) => new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);
        public double DistanceTo(XYZ o) => (this - o).GetLength();
        public bool IsAlmostEqualTo(XYZ o) => DistanceTo(o) < 1e-9;
        public XYZ Negate() => -this;
        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double d) => new XYZ(a.X * d, a.Y * d, a.Z * d);
        public static XYZ operator *(double d, XYZ a) => a * d;
        public static XYZ operator /(XYZ a, double d) => new XYZ(a.X / d, a.Y / d, a.Z / d);
        public override string ToString() => FormattableString.Invariant($"({X:0.####}, {Y:0.####}, {Z:0.####})");
    }

    public class Transform
    {
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;
        public static Transform Identity => new Transform();
        public static Transform CreateTranslation(XYZ v) => new Transform { Origin = v };
        /// <summary>Rotation by angle about the axis through point (Rodrigues' formula).</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ point)
        {
            var k = axis.Normalize();
            XYZ Rot(XYZ v) => v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
            var t = new Transform { BasisX = Rot(XYZ.BasisX), BasisY = Rot(XYZ.BasisY), BasisZ = Rot(XYZ.BasisZ) };
            t.Origin = point - t.OfVector(point);
            return t;
        }
        public static Transform CreateReflection(Plane plane)
        {
            var n = plane.Normal.Normalize();
            XYZ Ref(XYZ v) => v - n * (2 * v.DotProduct(n));
            var t = new Transform { BasisX = Ref(XYZ.BasisX), BasisY = Ref(XYZ.BasisY), BasisZ = Ref(XYZ.BasisZ) };
            t.Origin = n * (2 * plane.Origin.DotProduct(n));
            return t;
        }
        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;
        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
    }

    public class Plane
    {
        public XYZ Origin { get; private set; }
        public XYZ Normal { get; private set; }
        public XYZ XVec { get; private set; }
        public XYZ YVec { get; private set; }
        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            var n = normal.Normalize();
            // The arbitrary axis rule: near the Z axis X comes from Y × normal, else from Z × normal.
            var helper = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? XYZ.BasisY : XYZ.BasisZ;
            var x = helper.CrossProduct(n).Normalize();
            return new Plane { Origin = origin, Normal = n, XVec = x, YVec = n.CrossProduct(x) };
        }
        /// <summary>
        /// The vectors are only normalized, and the normal is taken as their cross product, whereas
        /// Revit refuses basis vectors that are not perpendicular.
        /// </summary>
        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ xVec, XYZ yVec) =>
            new Plane { Origin = origin, XVec = xVec.Normalize(), YVec = yVec.Normalize(), Normal = xVec.CrossProduct(yVec).Normalize() };
    }

    public abstract class GeometryObject { }

    public abstract class Curve : GeometryObject
    {
        public bool IsBound { get; protected set; }
        public abstract XYZ GetEndPoint(int index);
        public abstract Curve CreateTransformed(Transform t);
        public abstract double Length { get; }
        public Curve CreateOffset(double distance, XYZ referenceVector)
        {
            // The offset of an unbound line along reference × direction, as Revit does it.
            var dir = ((this as Line)?.Direction ?? XYZ.BasisX);
            return CreateTransformed(Transform.CreateTranslation(referenceVector.CrossProduct(dir).Normalize() * distance));
        }
    }

    public class Line : Curve
    {
        public XYZ Origin { get; private set; }
        public XYZ Direction { get; private set; }
        private double start, end;
        public static Line CreateBound(XYZ a, XYZ b)
        {
            // Only lines shorter than 1e-9 feet are refused here. Revit refuses any bound line
            // shorter than its short curve tolerance, which is far larger, so short lines that
            // pass here can fail in Revit.
            if (a.DistanceTo(b) < 1e-9) throw new Exceptions.ArgumentsInconsistentException("Curve length is too small.");
            return new Line { Origin = a, Direction = (b - a).Normalize(), start = 0, end = a.DistanceTo(b), IsBound = true };
        }
        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line { Origin = origin, Direction = direction.Normalize() };
        public void MakeBound(double s, double e) { start = s; end = e; IsBound = true; }
        public override XYZ GetEndPoint(int index) => Origin + Direction * (index == 0 ? start : end);
        public override double Length => IsBound ? Math.Abs(end - start) : double.PositiveInfinity;
        public override Curve CreateTransformed(Transform t) =>
            new Line { Origin = t.OfPoint(Origin), Direction = t.OfVector(Direction).Normalize(), start = start, end = end, IsBound = IsBound };
    }

    public class Arc : Curve
    {
        public XYZ Center { get; private set; }
        public double Radius { get; private set; }
        public XYZ XDirection { get; private set; }
        public XYZ YDirection { get; private set; }
        public XYZ Normal => XDirection.CrossProduct(YDirection);
        public double StartAngle { get; private set; }
        public double EndAngle { get; private set; }
        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) =>
            Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius <= 1e-9) throw new Exceptions.ArgumentsInconsistentException("Radius is too small.");
            if (Math.Abs(xAxis.Normalize().DotProduct(yAxis.Normalize())) > 1e-9)
                throw new Exceptions.ArgumentsInconsistentException("The axes are not perpendicular.");
            return new Arc { Center = center, Radius = radius, StartAngle = startAngle, EndAngle = endAngle, XDirection = xAxis.Normalize(), YDirection = yAxis.Normalize(), IsBound = true };
        }
        public XYZ PointAt(double angle) => Center + XDirection * (Radius * Math.Cos(angle)) + YDirection * (Radius * Math.Sin(angle));
        public override XYZ GetEndPoint(int index) => PointAt(index == 0 ? StartAngle : EndAngle);
        public override double Length => Radius * Math.Abs(EndAngle - StartAngle);
        public override Curve CreateTransformed(Transform t) =>
            new Arc { Center = t.OfPoint(Center), Radius = Radius, StartAngle = StartAngle, EndAngle = EndAngle, XDirection = t.OfVector(XDirection), YDirection = t.OfVector(YDirection), IsBound = true };
    }

    public class CurveArray : IEnumerable
    {
        internal readonly List<Curve> Items = new List<Curve>();
        public void Append(Curve c) => Items.Add(c);
        public int Size => Items.Count;
        public bool IsEmpty => Items.Count == 0;
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class CurveArrArray : IEnumerable
    {
        internal readonly List<CurveArray> Items = new List<CurveArray>();
        public void Append(CurveArray c) => Items.Add(c);
        public int Size => Items.Count;
        public bool IsEmpty => Items.Count == 0;
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class Reference
    {
        internal Reference(ElementId id, int index) { ElementId = id; Index = index; }
        public ElementId ElementId { get; }
        internal int Index { get; }
    }

    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; internal set; }
    }

    /// <summary>A flat face: an outline loop in one plane.</summary>
    public class PlanarFace : Face
    {
        public XYZ Origin { get; internal set; }
        public XYZ FaceNormal { get; internal set; }
        public List<XYZ> Outline { get; internal set; } = new List<XYZ>();
    }

    /// <summary>A face that is not flat (the side of a revolution or an arc segment).</summary>
    public class RuledFace : Face { }

    public class FaceArray : IEnumerable
    {
        internal readonly List<Face> Items = new List<Face>();
        public int Size => Items.Count;
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class Solid : GeometryObject
    {
        public FaceArray Faces { get; } = new FaceArray();
        public double Volume { get; internal set; }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        internal readonly List<GeometryObject> Items = new List<GeometryObject>();
        /// <summary>A copy with every solid's faces moved by t.</summary>
        internal GeometryElement Transformed(Transform t)
        {
            var g = new GeometryElement();
            foreach (var o in Items)
            {
                if (!(o is Solid s)) { g.Items.Add(o); continue; }
                var n = new Solid { Volume = s.Volume };
                foreach (var f in s.Faces.Items)
                    n.Faces.Items.Add(f is PlanarFace pf
                        ? new PlanarFace { Reference = pf.Reference, Origin = t.OfPoint(pf.Origin), FaceNormal = t.OfVector(pf.FaceNormal), Outline = pf.Outline.Select(t.OfPoint).ToList() }
                        : f);
                g.Items.Add(n);
            }
            return g;
        }
        public IEnumerator<GeometryObject> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }
    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }
}
