/*
 * Reads one circle record line into a code, a placement reference kept as text, and a number; the
 * placement objects are left null.
 */
using System;
using System.Linq;

namespace SydeNia
{
    internal class IFCCIRCLE
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCAXIS2PLACEMENT2D_1ST { get; set; }
        public IFCAXIS2PLACEMENT2D IFCAXIS2PLACEMENT2D_1 { get; set; }
        public string IFCAXIS2PLACEMENT3D_1ST { get; set; }
        public IFCAXIS2PLACEMENT3D IFCAXIS2PLACEMENT3D_1 { get; set; }
        public double Radius_2 { get; set; }
        public IFCCIRCLE(string line)
        {
            IFCName = "IFCCIRCLE";
            // Kod runs from the '#' position to the '=' position and is trimmed, so it keeps its
            // '#': "#12= IFCCIRCLE(#10,0.05);" gives "#12".
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            IFCAXIS2PLACEMENT2D_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCAXIS2PLACEMENT2D_1 = null;
            // Both placement strings hold the same first field.
            IFCAXIS2PLACEMENT3D_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCAXIS2PLACEMENT3D_1 = null;

            double.TryParse(line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var Radius_2_Double);
            // Twice the parsed number is kept, so 0.05 gives 0.1; text that fails to parse leaves
            // 0, and Radius_2 is then 0.
            Radius_2 = Radius_2_Double * 2;
        }
    }
}
