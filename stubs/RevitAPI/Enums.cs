// Stand-in for the Revit API (not Autodesk's code): enumerations and type ids that SydeNia names.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Members count up from zero here, while Revit's built-in parameters have negative integer
    /// values. An ElementId built from one of them in this stub therefore holds a different number
    /// than it would in Revit.
    /// </summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_TRANSPARENCY, CURVE_IS_REFERENCE_LINE, FAMILY_MATERIAL_PARAM, LINE_PEN_PARAM, MATERIAL_ID_PARAM,
        FAMILY_ELEM_SUBCATEGORY, IS_VISIBLE_PARAM,
        RBS_CONNECTOR_DIAMETER_PARAM, RBS_CONNECTOR_DIRECTION_PARAM, RBS_CONNECTOR_HEIGHT_PARAM, RBS_CONNECTOR_WIDTH_PARAM,
        RBS_DUCT_CONNECTOR_CONNECTOR_TYPE, RBS_DUCT_CONNECTOR_DOMAIN_PARAM, RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM,
        RBS_DUCT_CONNECTOR_SHAPE, RBS_ELEC_NUMBER_OF_POLES, RBS_ELEC_PHASE, RBS_ELEC_VOLTAGE,
        RBS_PIPE_CONNECTOR_FLOW_DIRECTION_PARAM, RBS_PIPE_CONNECTOR_PROFILE_PARAM, RBS_PIPE_FLOW_PARAM,
        RBS_PIPE_PRESSURE_DROP_PARAM, RBS_PRESSURE_DROP_OPTION_PARAMETER,
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum LanguageType { Unknown = -1, English_USA = 0, German, Spanish, French, Italian, Dutch, Chinese_Simplified, Chinese_Traditional, Japanese, Korean, Russian, Czech, Polish, Hungarian, Brazilian_Portuguese, English_GB }

    public enum ProfilePlaneLocation { Start, Middle, End }

    /// <summary>A named type id (spec, group or unit), compared by its id text.</summary>
    public class ForgeTypeId
    {
        /// <summary>
        /// The ids below are short texts, but Revit's type ids are longer namespaced strings.
        /// TypeId text read or compared in this stub therefore does not match what Revit returns.
        /// </summary>
        public ForgeTypeId(string typeId) { TypeId = typeId; }
        public string TypeId { get; }
        public override bool Equals(object obj) => obj is ForgeTypeId o && o.TypeId == TypeId;
        public override int GetHashCode() => TypeId.GetHashCode();
        public override string ToString() => TypeId;
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId AirFlow { get; } = new ForgeTypeId("spec:airFlow");
        public static ForgeTypeId Area { get; } = new ForgeTypeId("spec:area");
        public static ForgeTypeId Current { get; } = new ForgeTypeId("spec:current");
        public static ForgeTypeId ElectricalPotential { get; } = new ForgeTypeId("spec:electricalPotential");
        public static ForgeTypeId ElectricalPower { get; } = new ForgeTypeId("spec:electricalPower");
        public static ForgeTypeId HvacPressure { get; } = new ForgeTypeId("spec:hvacPressure");
        public static ForgeTypeId Length { get; } = new ForgeTypeId("spec:length");
        public static ForgeTypeId Mass { get; } = new ForgeTypeId("spec:mass");
        public static ForgeTypeId Number { get; } = new ForgeTypeId("spec:number");
        public static ForgeTypeId Volume { get; } = new ForgeTypeId("spec:volume");
        public static class String { public static ForgeTypeId Text { get; } = new ForgeTypeId("spec:string.text"); }
        public static class Int { public static ForgeTypeId Integer { get; } = new ForgeTypeId("spec:int.integer"); }
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Amperes { get; } = new ForgeTypeId("unit:amperes");
        public static ForgeTypeId CubicMeters { get; } = new ForgeTypeId("unit:cubicMeters");
        public static ForgeTypeId CubicMetersPerHour { get; } = new ForgeTypeId("unit:cubicMetersPerHour");
        public static ForgeTypeId Kilopascals { get; } = new ForgeTypeId("unit:kilopascals");
        public static ForgeTypeId Kilograms { get; } = new ForgeTypeId("unit:kilograms");
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("unit:meters");
        public static ForgeTypeId Pascals { get; } = new ForgeTypeId("unit:pascals");
        public static ForgeTypeId SquareMeters { get; } = new ForgeTypeId("unit:squareMeters");
        public static ForgeTypeId Volts { get; } = new ForgeTypeId("unit:volts");
        public static ForgeTypeId Watts { get; } = new ForgeTypeId("unit:watts");
    }

    public static class UnitUtils
    {
        /// <summary>Converts to Revit's internal units: feet, square and cubic feet, cubic feet per second, kilograms, and SI for the rest.</summary>
        public static double ConvertToInternalUnits(double value, ForgeTypeId unit)
        {
            const double foot = 0.3048;
            switch (unit.TypeId)
            {
                case "unit:meters": return value / foot;
                case "unit:squareMeters": return value / (foot * foot);
                case "unit:cubicMeters": return value / (foot * foot * foot);
                case "unit:cubicMetersPerHour": return value / (foot * foot * foot) / 3600;
                case "unit:pascals": return value * foot;
                case "unit:kilopascals": return value * 1000 * foot;
                case "unit:watts": case "unit:volts": case "unit:amperes": return value * foot * foot;
                // Any unit not listed comes back unchanged. Revit converts every unit it defines,
                // so millimetres, for example, would be divided by 304.8 there but are passed
                // through here.
                default: return value;
            }
        }
    }

    public static class GroupTypeId
    {
        private static ForgeTypeId G(string n) => new ForgeTypeId("group:" + n);
        public static ForgeTypeId AdskModelProperties { get; } = G("adskModelProperties");
        public static ForgeTypeId AnalysisResults { get; } = G("analysisResults");
        public static ForgeTypeId AnalyticalAlignment { get; } = G("analyticalAlignment");
        public static ForgeTypeId AnalyticalModel { get; } = G("analyticalModel");
        public static ForgeTypeId Constraints { get; } = G("constraints");
        public static ForgeTypeId Construction { get; } = G("construction");
        public static ForgeTypeId CouplerArray { get; } = G("couplerArray");
        public static ForgeTypeId Data { get; } = G("data");
        public static ForgeTypeId DivisionGeometry { get; } = G("divisionGeometry");
        public static ForgeTypeId Electrical { get; } = G("electrical");
        public static ForgeTypeId ElectricalCircuiting { get; } = G("electricalCircuiting");
        public static ForgeTypeId ElectricalLighting { get; } = G("electricalLighting");
        public static ForgeTypeId ElectricalLoads { get; } = G("electricalLoads");
        public static ForgeTypeId EnergyAnalysis { get; } = G("energyAnalysis");
        public static ForgeTypeId FireProtection { get; } = G("fireProtection");
        public static ForgeTypeId Forces { get; } = G("forces");
        public static ForgeTypeId General { get; } = G("general");
        public static ForgeTypeId Geometry { get; } = G("geometry");
        public static ForgeTypeId Graphics { get; } = G("graphics");
        public static ForgeTypeId GreenBuilding { get; } = G("greenBuilding");
        public static ForgeTypeId IdentityData { get; } = G("identityData");
        public static ForgeTypeId Ifc { get; } = G("ifc");
        public static ForgeTypeId LightPhotometrics { get; } = G("lightPhotometrics");
        public static ForgeTypeId Materials { get; } = G("materials");
        public static ForgeTypeId Mechanical { get; } = G("mechanical");
        public static ForgeTypeId MechanicalAirflow { get; } = G("mechanicalAirflow");
        public static ForgeTypeId MechanicalLoads { get; } = G("mechanicalLoads");
        public static ForgeTypeId Moments { get; } = G("moments");
        public static ForgeTypeId OverallLegend { get; } = G("overallLegend");
        public static ForgeTypeId Phasing { get; } = G("phasing");
        public static ForgeTypeId Plumbing { get; } = G("plumbing");
        public static ForgeTypeId PrimaryEnd { get; } = G("primaryEnd");
        public static ForgeTypeId RebarSystemLayers { get; } = G("rebarSystemLayers");
        public static ForgeTypeId ReleasesMemberForces { get; } = G("releasesMemberForces");
        public static ForgeTypeId SecondaryEnd { get; } = G("secondaryEnd");
        public static ForgeTypeId SegmentsFittings { get; } = G("segmentsFittings");
        public static ForgeTypeId SlabShapeEdit { get; } = G("slabShapeEdit");
        public static ForgeTypeId Structural { get; } = G("structural");
        public static ForgeTypeId StructuralAnalysis { get; } = G("structuralAnalysis");
        public static ForgeTypeId Text { get; } = G("text");
        public static ForgeTypeId Title { get; } = G("title");
        public static ForgeTypeId Visibility { get; } = G("visibility");
    }
}

namespace Autodesk.Revit.DB.Structure { public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming } }
namespace Autodesk.Revit.DB.Mechanical { public enum DuctSystemType { UndefinedSystemType, SupplyAir, ReturnAir, ExhaustAir, OtherAir } }
namespace Autodesk.Revit.DB.Plumbing { public enum PipeSystemType { UndefinedSystemType, SupplyHydronic, ReturnHydronic, Sanitary, OtherPipe } }
namespace Autodesk.Revit.DB.Electrical { public enum ElectricalSystemType { UndefinedSystemType, Data, PowerCircuit, PowerBalanced, PowerUnBalanced } }
namespace Autodesk.Revit.DB.Analysis { internal static class AnalysisNamespace { } }
namespace Autodesk.Revit.DB.IFC { internal static class IfcNamespace { } }
namespace Autodesk.Revit.DB.ExtensibleStorage { internal static class ExtensibleStorageNamespace { } }
namespace Autodesk.Revit.ExternalService { internal static class ExternalServiceNamespace { } }
namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType { Invalid = -1, Round, Rectangular, Oval }
}
