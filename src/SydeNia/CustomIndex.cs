/*
 * Shared state and text helpers of the IFC parser. Jednotky is the length unit factor that
 * CreateFamily sets from IFCSIUNIT (0.001 for millimetres, else 1) before any geometry is read.
 * CustomIndexOf and Point are the ones in Helper; ConvertText decodes IFC string escapes.
 */
using System;
using System.Globalization;
using System.Text;
using Autodesk.Revit.DB;

namespace SydeNia
{
    internal static class CustomIndex
    {
        public static double Jednotky { get; set; } = 1;

        public static int CustomIndexOf(string source, char toFind, int position) => Helper.CustomIndexOf(source, toFind, position);

        public static XYZ Point(string line, int verze) => Helper.Point(line, verze);

        /// <summary>
        /// Decodes the escapes of an IFC (ISO 10303-21) string: \X2\hhhh...\X0\ UTF-16 code
        /// units, \X\hh one ISO 8859-1 byte, \S\c a character of the upper half and '' a quote.
        /// For example "V\X2\00FD\X0\robce" gives "Výrobce".
        /// </summary>
        public static string ConvertText(string text)
        {
            if (text == null) return null;
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (string.CompareOrdinal(text, i, "\\X2\\", 0, 4) == 0)
                {
                    int end = text.IndexOf("\\X0\\", i + 4, StringComparison.Ordinal);
                    if (end < 0) { sb.Append(text, i, text.Length - i); break; }
                    for (int j = i + 4; j + 4 <= end; j += 4)
                        sb.Append((char)int.Parse(text.Substring(j, 4), NumberStyles.HexNumber));
                    i = end + 3;
                }
                else if (string.CompareOrdinal(text, i, "\\X\\", 0, 3) == 0 && i + 5 <= text.Length)
                {
                    sb.Append((char)int.Parse(text.Substring(i + 3, 2), NumberStyles.HexNumber));
                    i += 4;
                }
                else if (string.CompareOrdinal(text, i, "\\S\\", 0, 3) == 0 && i + 4 <= text.Length)
                {
                    sb.Append((char)(text[i + 3] + 128));
                    i += 3;
                }
                else if (text[i] == '\'' && i + 1 < text.Length && text[i + 1] == '\'')
                {
                    sb.Append('\'');
                    i++;
                }
                else sb.Append(text[i]);
            }
            return sb.ToString();
        }
    }
}
