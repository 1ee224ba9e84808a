/*
 * Small helpers that turn a downward unit Z vector upward, take component-wise absolute values of
 * a vector, and pull the first number out of free text.
 */
using System;
using Autodesk.Revit.DB;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SydeNia._Infrastructure
{
    internal static class ExtensionMethods
    {
        /// <summary>
        ///     Will flip a downward pointing unit Z component of a XYZ vector upwards
        /// </summary>
        /// <param name="vector">The source vector</param>
        public static XYZ Abs(this XYZ vector)
        {
            // Only an exact Z of -1 is flipped: (0,0,-1) becomes (0,0,1), while (0.1,0,-0.99) is
            // returned unchanged.
            if (vector.Z == -1) return new XYZ(vector.X, vector.Y, Math.Abs(vector.Z));
            return vector;
        }

        public static XYZ AbsComponents(this XYZ vector)
        {
            return new XYZ(Math.Abs(vector.X), Math.Abs(vector.Y), Math.Abs(vector.Z));
        }

        public static double DoubleParseAdvanced(this string strToParse, char decimalSymbol = ',')
        {
            string pattern = "([-]?[0-9]+)([\\s])?([0-9]+)?[." + decimalSymbol + "]?([0-9 ]+)?([0-9]+)?";
            string match = Regex.Match(strToParse, pattern).Value;
            if (match.Length > 0 && strToParse.Contains(match))
            {
                string decimalSeparator = Application.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // Both '.' and decimalSymbol become the current culture's separator before
                // double.Parse, so "12,5mm" gives 12.5. With no match, double.Parse gets an empty
                // string and throws.
                match = match.Replace(".", decimalSeparator).Replace(decimalSymbol.ToString(), decimalSeparator);
                return double.Parse(match);
            }
            return double.Parse(match);
        }
    }
}
