// Stand-in for the Revit API (not Autodesk's code): elements, parameters and family types kept
// in memory, so the add-in's code runs and its results can be read back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(long id) { Value = id; }
        public ElementId(int id) { Value = id; }
        public ElementId(BuiltInParameter p) { Value = (long)p; }
        public long Value { get; }
        public static ElementId InvalidElementId => new ElementId(-1);
        public bool Equals(ElementId o) => o is not null && o.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    public class Definition
    {
        internal Definition(string name, ForgeTypeId spec) { Name = name; Spec = spec; }
        public string Name { get; internal set; }
        public ForgeTypeId Spec { get; }
    }

    public class Parameter
    {
        internal Parameter(string name, StorageType storage, BuiltInParameter builtIn = BuiltInParameter.INVALID)
        { Definition = new Definition(name, null); StorageType = storage; BuiltIn = builtIn; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public BuiltInParameter BuiltIn { get; }
        public object Value { get; private set; }
        /// <summary>The family parameter this element parameter follows, once associated.</summary>
        public FamilyParameter AssociatedFamilyParameter { get; internal set; }
        public string AsString() => Value as string;
        public double AsDouble() => Value is double d ? d : Value is int i ? i : 0;
        public int AsInteger() => Value is int i ? i : 0;
        public ElementId AsElementId() => Value as ElementId;
        /// <summary>
        /// Each Set stores the value and returns true, with no check for an open transaction or a
        /// read-only parameter. Revit throws when a parameter is changed outside an open
        /// transaction, and it does not let read-only parameters be changed.
        /// </summary>
        public bool Set(string v) { Value = v; return true; }
        public bool Set(double v) { Value = StorageType == StorageType.Integer ? (object)(int)v : v; return true; }
        public bool Set(int v) { Value = StorageType == StorageType.Double ? (object)(double)v : v; return true; }
        public bool Set(ElementId v) { Value = v; return true; }
        internal void Assign(object v) { Value = v; }
    }

    public class Element
    {
        internal readonly List<Parameter> ParameterList = new List<Parameter>();
        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public virtual string Name { get; set; } = "";
        public Location Location { get; internal set; }
        internal GeometryElement Geometry { get; set; }
        public IList<Parameter> Parameters => ParameterList;
        protected Parameter AddParameter(BuiltInParameter p, StorageType st)
        {
            var par = new Parameter(p.ToString(), st, p);
            ParameterList.Add(par);
            return par;
        }
        public Parameter get_Parameter(BuiltInParameter p) => ParameterList.FirstOrDefault(a => a.BuiltIn == p);
        public Parameter LookupParameter(string name) => ParameterList.FirstOrDefault(a => a.Definition.Name == name);
        /// <summary>
        /// The options are ignored, and stored face references come back every time. Revit gives
        /// faces references only when Options.ComputeReferences is true.
        /// </summary>
        public GeometryElement get_Geometry(Options options) => Geometry;
    }

    public class Location { }
    public class LocationPoint : Location
    {
        public LocationPoint(XYZ p) { Point = p; }
        public XYZ Point { get; internal set; }
    }
    public class LocationCurve : Location
    {
        public LocationCurve(Curve c) { Curve = c; }
        public Curve Curve { get; internal set; }
    }

    public class SketchPlane : Element
    {
        private Plane plane;
        public static SketchPlane Create(Document doc, Plane plane) => doc.AddElement(new SketchPlane { plane = plane });
        public Plane GetPlane() => plane;
    }

    public class Sketch : Element
    {
        public SketchPlane SketchPlane { get; internal set; }
        public CurveArrArray Profile { get; internal set; }
    }

    public class ModelCurve : Element
    {
        internal ModelCurve(Curve c, SketchPlane sp)
        {
            Location = new LocationCurve(c);
            SketchPlane = sp;
            AddParameter(BuiltInParameter.LINE_PEN_PARAM, StorageType.ElementId);
            AddParameter(BuiltInParameter.CURVE_IS_REFERENCE_LINE, StorageType.Integer);
        }
        public Curve GeometryCurve => ((LocationCurve)Location).Curve;
        public SketchPlane SketchPlane { get; }
    }

    /// <summary>A solid form of a family: material, subcategory, visibility and its solid.</summary>
    public abstract class GenericForm : Element
    {
        protected GenericForm()
        {
            AddParameter(BuiltInParameter.MATERIAL_ID_PARAM, StorageType.ElementId);
            AddParameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY, StorageType.ElementId);
            AddParameter(BuiltInParameter.IS_VISIBLE_PARAM, StorageType.Integer).Set(1);
            AddParameter(BuiltInParameter.ALL_MODEL_TRANSPARENCY, StorageType.Integer);
        }
        public bool IsSolid { get; internal set; } = true;
        public Solid Solid => Geometry?.OfType<Solid>().FirstOrDefault();
    }

    public class Sweep : GenericForm
    {
        public Sketch PathSketch { get; internal set; }
        public Sketch ProfileSketch { get; internal set; }
        public CurveArray Path { get; internal set; }
    }

    public class SweptBlend : GenericForm
    {
        public Curve PathCurve { get; internal set; }
        public CurveArrArray BottomProfile { get; internal set; }
        public CurveArrArray TopProfile { get; internal set; }
    }

    /// <summary>A sketched profile made of closed loops.</summary>
    public class SweepProfile { }
    public class CurveLoopsProfile : SweepProfile
    {
        internal CurveLoopsProfile(CurveArrArray p) { Profile = p; }
        public CurveArrArray Profile { get; }
    }

    public class ConnectorElement : Element
    {
        public Domain Domain { get; private set; }
        public ConnectorProfileType Shape { get; private set; }
        public string SystemClassification { get; private set; }
        public XYZ Origin { get; private set; }
        public XYZ Direction { get; private set; }
        public Reference Host { get; private set; }

        private static ConnectorElement Create(Document doc, Domain domain, string system, ConnectorProfileType shape, Reference face)
        {
            if (!doc.IsFamilyDocument) throw new Exceptions.InvalidOperationException("Connectors are made in family documents.");
            var planar = doc.GetElement(face.ElementId)?.Geometry?.OfType<Solid>().SelectMany(s => s.Faces.Items).OfType<PlanarFace>()
                .FirstOrDefault(f => f.Reference == face)
                ?? throw new Exceptions.ArgumentsInconsistentException("The reference is not a planar face.");
            var c = new ConnectorElement { Domain = domain, SystemClassification = system, Shape = shape, Host = face, Origin = planar.Origin, Direction = planar.FaceNormal };
            foreach (BuiltInParameter p in new[] { BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM, BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM, BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM, BuiltInParameter.RBS_PIPE_FLOW_PARAM, BuiltInParameter.RBS_PIPE_PRESSURE_DROP_PARAM, BuiltInParameter.RBS_ELEC_VOLTAGE })
                c.AddParameter(p, StorageType.Double);
            foreach (BuiltInParameter p in new[] { BuiltInParameter.RBS_CONNECTOR_DIRECTION_PARAM, BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE, BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM, BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM, BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE, BuiltInParameter.RBS_PIPE_CONNECTOR_FLOW_DIRECTION_PARAM, BuiltInParameter.RBS_PIPE_CONNECTOR_PROFILE_PARAM, BuiltInParameter.RBS_PRESSURE_DROP_OPTION_PARAMETER, BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES, BuiltInParameter.RBS_ELEC_PHASE })
                c.AddParameter(p, StorageType.Integer);
            return doc.AddElement(c);
        }
        public static ConnectorElement CreateDuctConnector(Document doc, Mechanical.DuctSystemType system, ConnectorProfileType shape, Reference face) =>
            Create(doc, Domain.DomainHvac, system.ToString(), shape, face);
        public static ConnectorElement CreatePipeConnector(Document doc, Plumbing.PipeSystemType system, Reference face) =>
            Create(doc, Domain.DomainPiping, system.ToString(), ConnectorProfileType.Round, face);
        public static ConnectorElement CreateElectricalConnector(Document doc, Electrical.ElectricalSystemType system, Reference face) =>
            Create(doc, Domain.DomainElectrical, system.ToString(), ConnectorProfileType.Invalid, face);
    }

    public enum Domain { DomainUndefined, DomainHvac, DomainElectrical, DomainPiping }

    public class Family : Element
    {
        internal readonly List<FamilySymbol> Symbols = new List<FamilySymbol>();
        internal Document Source { get; set; }
        public ISet<ElementId> GetFamilySymbolIds() => new HashSet<ElementId>(Symbols.Select(s => s.Id));
    }

    public class FamilySymbol : Element
    {
        public Family Family { get; internal set; }
        public string FamilyName => Family.Name;
        public bool IsActive { get; private set; }
        public void Activate() { Document.RequireTransaction(); IsActive = true; }
        internal void AddTypeParameter(string name, StorageType st, object value)
        {
            var p = LookupParameter(name) ?? AddNamed(name, st);
            p.Assign(value);
        }
        internal Parameter AddNamed(string name, StorageType st)
        {
            var p = new Parameter(name, st);
            ParameterList.Add(p);
            return p;
        }
    }

    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; internal set; }
        public override string Name { get => Symbol.Name; set { } }
        internal Parameter AddNamed(string name, StorageType st, object value)
        {
            var p = new Parameter(name, st);
            p.Assign(value);
            ParameterList.Add(p);
            return p;
        }
    }

    public class ElementSet : IEnumerable
    {
        private readonly List<Element> items = new List<Element>();
        public void Insert(Element e) => items.Add(e);
        public int Size => items.Count;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> items;
        public FilteredElementCollector(Document doc) { items = doc.Elements.ToList(); }
        public FilteredElementCollector OfClass(Type type) { items = items.Where(type.IsInstanceOfType).ToList(); return this; }
        /// <summary>
        /// Iterating or calling ToElements works here with no filter applied. Revit throws unless
        /// at least one filter, such as OfClass, has been applied first.
        /// </summary>
        public IList<Element> ToElements() => items.ToList();
        public IEnumerator<Element> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document doc, ElementId id, XYZ translation) =>
            doc.TransformElement(id, Transform.CreateTranslation(translation));
        public static void RotateElement(Document doc, ElementId id, Line axis, double angle) =>
            doc.TransformElement(id, Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
        /// <summary>
        /// mirrorCopies is ignored, and each element is mirrored in place. In Revit, passing true
        /// keeps the originals and mirrors new copies of them.
        /// </summary>
        public static void MirrorElements(Document doc, ICollection<ElementId> ids, Plane plane, bool mirrorCopies)
        {
            foreach (var id in ids) doc.TransformElement(id, Transform.CreateReflection(plane));
        }
    }
}
