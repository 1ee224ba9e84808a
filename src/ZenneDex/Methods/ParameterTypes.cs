/*
 * Three enums that classify parameters: the group a parameter belongs to and two kinds of value
 * type.
 */
namespace ZenneDex.Methods
{
    public enum GroupParamType
    {
        Geometry,
        Electrical,
        ElectricalEngineering,
        Text,
        IdentityData,
        Data,
        AnalysisResults,
        Graphics,
        General,
        DivisionGeometry,
        Constraints,
        Construction,
        /// <summary>
        /// Members count from 0, so INVALID is 12.
        /// </summary>
        INVALID
    }
}


namespace ZenneDex.Methods
{
    /// <summary>
    /// Values are explicit and have gaps, so only the listed numbers have names.
    /// </summary>
    public enum ParameterSpecType
    {
        Text = 1,
        Integer = 2,
        Length = 4,
        Angle = 7,
        YesNo = 10,
        Slope = 159,
        ReinforcementLength = 185,
    }
}


namespace ZenneDex.Methods
{
    public enum SpecParamType
    {
        Length,
        Area,
        Text,
        Volume,
        YesNo,
        Integer,
    }
}
