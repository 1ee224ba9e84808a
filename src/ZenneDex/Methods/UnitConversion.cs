/*
 * Converts lengths between millimeters and Revit's internal unit, the foot, at 304.8 mm per foot.
 */
namespace ZenneDex.Methods;

public static class UnitConversion
{
    #region Private fields

    /// <summary>
    /// Const fields may reference each other in any declaration order; for example, 1000 mm ×
    /// (1/304.8) ≈ 3.281 ft.
    /// </summary>
    private const double FeetPerMm = 1.0 / MmPerFoot;

    private const double MmPerFoot = 304.8;

    #endregion

    #region Public methods

    /// <summary> Convert millimeters to feet (common for Revit , which scene object uses for length). </summary>
    public static double MmToFeet(double mm)
    {
        return mm * FeetPerMm;
    }

    /// <summary> Convert feet to millimeters(common for Revit , which scene object uses for length). </summary>
    public static double FeetToMm(double feet)
    {
        return feet * MmPerFoot;
    }

    #endregion
}
