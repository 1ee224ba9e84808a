/*
 * Offsets a closed planar curve loop outward or inward by a distance within the loop's own plane,
 * using the loop's orientation to choose the offset sign.
 */
using System;
using Autodesk.Revit.DB;

namespace ZenneDex.Methods;

public static class CurveLoopUtils
{
    /// <summary>Rozšíří (delta&gt;0) nebo zúží (delta&lt;0) libovolnou uzavřenou smyčku rovnoměrně.</summary>
    public static CurveLoop OffsetExpandShrink(this CurveLoop loop, double delta /* delta = délka o jakou se hrana rozšíří nebo zúží*/)
    {
        if (loop == null)
            throw new ArgumentNullException(nameof(loop));

        // A near-zero delta returns a copy rather than the input loop itself.
        if (Math.Abs(delta) < 1e-9)
            return CurveLoop.CreateViaCopy(loop);

        // normála roviny
        var normal = loop.GetPlane().Normal;

        // CreateViaOffset's direction depends on loop orientation, so the sign is flipped for
        // clockwise loops to give delta the same meaning for both.
        double signedDelta = loop.IsCounterclockwise(normal) ? delta : -delta;

        return CurveLoop.CreateViaOffset(loop, signedDelta, normal);
    }
}
