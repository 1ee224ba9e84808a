/*
 * Performs a Revit solid Boolean operation and, if it throws, retries with the second solid nudged
 * by a small distance, returning the first result obtained. The nudge is tried along six axis
 * directions and eight diagonals. If epsMm is under 2, it is then tried at twice the distance
 * along four axes. Null input, or failure of every attempt, yields null.
 */
using System;
using Autodesk.Revit.DB;

namespace ZenneDex.Methods;

public static class BooleanOperationsUtilsEx
{
    /// <summary>
    /// Fallback funkce pro Boolean (Union/Subtract/Intersect) s epsilon posunutím.
    /// </summary>
    /// <param name="a">Originální solid(y)</param>
    /// <param name="b">Operující solid(y)</param>
    /// <param name="operation">Which operation to do</param>
    /// <param name="epsMm">Hodnota posunutí v mm</param>
    /// <returns>
    /// Vrací nový Solid pokud uspěje, nebo null pokud selžou všechny pokusy.
    /// </returns>
    public static Solid ExecuteBooleanOperationWithEpsilonFallback(
        Solid a,
        Solid b,
        BooleanOperationsType operation,
        double epsMm = 0.5)
    {
        if (a == null || b == null)
            return null!;

        // POKUS #1 – PŮVODNÍ
        try
        {
            // A null result here is returned as is; only an exception leads to the shifted
            // retries.
            return BooleanOperationsUtils.ExecuteBooleanOperation(a, b, operation);
        }
        catch
        {
        }

        // Shifts are applied in Revit's internal feet; the default 0.5 mm is about 0.00164 ft.
        double epsFt = UnitUtils.ConvertToInternalUnits(epsMm, UnitTypeId.Millimeters);

        // Seznam směrů
        var dirs = new[]
        {
            // základní osy
            XYZ.BasisX, -XYZ.BasisX,
            XYZ.BasisY, -XYZ.BasisY,
            XYZ.BasisZ, -XYZ.BasisZ,

            // diagonály
            new XYZ(1, 1, 1).Normalize(),
            new XYZ(-1, 1, 1).Normalize(),
            new XYZ(1, -1, 1).Normalize(),
            new XYZ(1, 1, -1).Normalize(),
            new XYZ(-1, -1, 1).Normalize(),
            new XYZ(-1, 1, -1).Normalize(),
            new XYZ(1, -1, -1).Normalize(),
            new XYZ(-1, -1, -1).Normalize()
        };

        // POKUS #2 – PŘESUNY B ve všech směrech
        foreach (var d in dirs)
            try
            {
                // Each shift moves b from its original place, so shifts never accumulate between
                // directions. The returned solid uses b at its shifted position and may differ
                // from the exact result by up to the shift distance.
                Transform t = Transform.CreateTranslation(d.Multiply(epsFt));
                Solid bShift = SolidUtils.CreateTransformed(b, t);
                Solid res = BooleanOperationsUtils.ExecuteBooleanOperation(a, bShift, operation);
                if (res != null)
                    return res;
            }
            catch
            {
            }

        // POKUS #3 – dvojnásobný posun, jen pro malé epsilon
        if (epsMm < 2.0)
        {
            // The second pass doubles the distance (for example, 0.5 mm becomes 1 mm) and tries
            // only +Z, −Z, +X and +Y.
            double eps2 = UnitUtils.ConvertToInternalUnits(epsMm * 2.0, UnitTypeId.Millimeters);

            foreach (XYZ d in new[] { XYZ.BasisZ, -XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY })
                try
                {
                    Transform t = Transform.CreateTranslation(d.Multiply(eps2));
                    Solid bShift = SolidUtils.CreateTransformed(b, t);
                    Solid res = BooleanOperationsUtils.ExecuteBooleanOperation(a, bShift, operation);
                    if (res != null)
                        return res;
                }
                catch
                {
                }
        }

        return null!;
    }
}
