using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenneDex.Methods
{
    /// <summary>
    /// Mathematical methods
    /// </summary>
    public static class CCMath
    {
        /// <summary>
        /// <para>Determinant of three Vectors;</para>
        /// <para>    the triple product of three vectors</para>
        /// </summary>
        public static double Determinant(XYZ X, XYZ Y, XYZ Z)
        {
            // Rows are X, Y and Z, so this equals X · (Y × Z). It is 0 when the three vectors lie
            // in one plane, and its sign gives their handedness. Example: (1,0,0), (0,1,0),
            // (0,0,1) give 1.
            return (X.X * Y.Y * Z.Z) + (X.Y * Y.Z * Z.X) + (X.Z * Y.X * Z.Y)
                 - (X.Z * Y.Y * Z.X) - (X.Y * Y.X * Z.Z) - (X.X * Y.Z * Z.Y);
        }

        /// <summary>
        /// Determines if the number is close to 0
        /// </summary>
        /// <param name="number">The number to be checked</param>
        /// <param name="tolerance">Tolerance of the computation</param>
        /// <returns>true if the number is smaller than tolerance</returns>
        public static bool IsAlmostZero(this double number, double tolerance = 0.0000000001)
        {
            // The comparison is strict, so a value exactly equal to the tolerance does not count
            // as zero.
            return Math.Abs(number) < tolerance;
        }

        /// <summary>
        /// Determines if the numbers are almost Equal.
        /// By default, rounds to 5 digits after comma and compares if almost Zero
        /// </summary>
        /// <returns>true if numbers are equal</returns>
        public static bool IsAlmostEqual(this double number, double number2, int round = 5)
        {
            // Only the rounded difference is compared. With round = 5, 1.000004 and 1 differ by
            // 0.000004, which rounds to 0, so they count as equal.
            return (Math.Abs(number - number2)).Round(round) == 0;
        }

        /// <summary>
        /// Rounds the number
        /// </summary>
        /// <param name="number">Number to be rounded</param>
        /// <param name="digits">Number of decimal digits to be rounded</param>
        /// <returns>Rounded number</returns>
        public static double Round(this double number, int digits)
        {
            // Math.Round defaults to rounding to even, so 2.5 with 0 digits gives 2, not 3.
            return Math.Round(number, digits);
        }

        /// <summary>
        /// Calculates absolute value
        /// </summary>
        /// <param name="number"></param>
        /// <returns>Absolute value - no negative numbers</returns>
        public static double Abs(this double number)
        {
            return Math.Abs(number);
        }

        /// <summary>
        /// Converts Revit interanl number Degrees to System.Degree
        /// </summary>
        /// <param name="radians">number Radians</param>
        /// <returns>number in Degree</returns>
        public static double FromRadiansToDegree(this double radians)
        {
            // Example: π/2 gives 90.
            return radians / Math.PI * 180;
        }

        /// <summary>
        /// Converts Revit interanl number Degrees to System.Grad
        /// </summary>
        /// <param name="radians">number Radians</param>
        /// <returns>number in Grad</returns>
        public static double FromRadiansToGrad(this double radians)
        {
            // A full circle is 400 grad, so π gives 200.
            return radians / Math.PI * 200;
        }

        /// <summary>
        /// Converts System.Degree to Revit interanl Radians
        /// </summary>
        /// <param name="degree">number Degree</param>
        /// <returns>number in Radian</returns>
        public static double FromDegreeToRadians(this double degree)
        {
            return degree / 180 * Math.PI;
        }

        /// <summary>
        /// Converts System.Degree to Revit interanl Radians
        /// </summary>
        /// <param name="degree">number Degree</param>
        /// <returns>number in Radian</returns>
        public static double FromDegreeToRadians(this int degree)
        {
            // The 180d literal forces floating division. In integer division 90 / 180 would be 0.
            return degree / 180d * Math.PI;
        }

        /// <summary>
        /// Converts System.Grad to Revit interanl Radians
        /// </summary>
        /// <param name="grad">number in Grad</param>
        /// <returns>number in Radian</returns>
        public static double FromGradToRadians(this double grad)
        {
            // Example: 100 grad gives π/2.
            return grad / 200 * Math.PI;
        }

        /// <summary>
        /// Makes a linear interpolation
        /// </summary>
        /// <param name="x">Position on x axis</param>
        /// <param name="x0">Position of first point</param>
        /// <param name="y0">Height of first point</param>
        /// <param name="x1">Position of second point</param>
        /// <param name="y1">Height of second point</param>
        /// <returns></returns>
        public static double Interpolation(double x, double x0, double y0, double x1, double y1)
        {
            // x1 must differ from x0. Values of x outside [x0, x1] are extrapolated along the same
            // line. Example: x = 5 with (0,10) and (10,20) gives 15.
            return y0 + ((x - x0) * (y1 - y0) / (x1 - x0));
        }

        /// <summary>
        /// Universal Parser for Strings to Decimal Numbers
        /// </summary>
        /// <param name="text">the String to be parsed</param>
        /// <param name="defaultValue">the Value to be used if not successfull</param>
        /// <returns></returns>
        public static double TryParseUniversal(this string text, double defaultValue = 0)
        {
            if (text == null)
            {
                return defaultValue;
            }

            // The comma is swapped for a dot so "1,5" reads as 1.5 under the invariant culture. A
            // failed parse leaves output at 0.
            double.TryParse(text.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out double output);

            // A failed parse and a text that parses to 0 both leave 0 here, so both get the
            // default.
            if (defaultValue != 0 && output == 0)
            {
                return defaultValue;
            }

            return output;
        }

        /// <summary>
        /// Создает вектор из 2 углов
        /// </summary>
        /// <param name="anglesInRadians"></param>
        /// <returns></returns>
        public static XYZ DirectionFromAngles(this List<double> anglesInRadians)
        {
            // The list needs at least two entries, and extra ones are ignored. Index 0 turns
            // within the XY plane. Index 1 lifts the direction out of it. The result is a unit
            // vector. Example: {0, 0} gives (1, 0, 0).
            double _dotAngleFromXAxis = (Math.PI / 2) - anglesInRadians[1];
            double x = Math.Cos(anglesInRadians[0]) * Math.Sin(_dotAngleFromXAxis);
            double y = Math.Sin(anglesInRadians[0]) * Math.Sin(_dotAngleFromXAxis);
            double z = Math.Cos(_dotAngleFromXAxis);

            return new XYZ(x, y, z);
        }
    }
}
