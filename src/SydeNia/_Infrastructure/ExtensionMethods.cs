/*
 * Provides XYZ helpers that make coordinates non-negative, and a number parser that accepts either
 * '.' or a chosen decimal symbol, independent of the machine's culture.
 */
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Application = System.Windows.Forms.Application;

namespace SydeNia._Infrastructure
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Only a Z of exactly -1 is flipped, so (0,0,-1) becomes (0,0,1). Any other vector,
        /// including (0,0,-0.5), is returned unchanged.
        /// </summary>
        public static XYZ Abs(this XYZ vector)
        {
            if (vector.Z == -1)
            {
                return new XYZ(vector.X, vector.Y, Math.Abs(vector.Z));
            }
            else
            {
                return vector;
            }
        }

        public static XYZ AbsComponents(this XYZ vector)
        {
   
            return new XYZ(Math.Abs(vector.X), Math.Abs(vector.Y), Math.Abs(vector.Z));    
        }



        /// <summary>
        /// The regex takes the first number-like run in the string. Both '.' and decimalSymbol are
        /// then replaced with the current culture's separator, so "12,5 mm" gives 12.5. If nothing
        /// matches, tmp is empty and double.Parse throws a FormatException.
        /// </summary>
        public static double DoubleParseAdvanced(this string strToParse, char decimalSymbol = ',')
        {
            var regex = new Regex("([-]?[0-9]+)([\\s])?([0-9]+)?[." + decimalSymbol + "]?([0-9 ]+)?([0-9]+)?");
            var tmp = regex.Match(strToParse).Value;
            if (tmp.Length > 0 && strToParse.Contains(tmp))
            {
                var decimalSeparator = Application.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                tmp = tmp.Replace(".", decimalSeparator).Replace(decimalSymbol.ToString(), decimalSeparator);
                return double.Parse(tmp);
            }
            else
            {
                return double.Parse(tmp);
            }
        }
    }
}
