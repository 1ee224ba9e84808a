/*
 * Reads one flow-terminal record line into eight string fields by cutting at '(', at the commas
 * counted 1 to 7 by CustomIndex.CustomIndexOf, and at the ')' counted 1. The owner-history,
 * placement and shape references keep their '#' text, and the shape object is left null.
 */
using System;

namespace SydeNia
{
    internal class IFCFLOWTERMINAL
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string ID_kod_1 { get; set; }
        public string IFCOWNERHISTORY_2ST { get; set; }
        public string Pos_3 { get; set; }
        public string Pos2_5 { get; set; }
        public string Nothing_4 { get; set; }
        public string IFCPRODUCTDEFINITIONSHAPE_7ST { get; set; }
        public IFCPRODUCTDEFINITIONSHAPE IFCPRODUCTDEFINITIONSHAPE_7 { get; set; }
        public string IFCLOCALPLACEMENT_6ST { get; set; }
        public string Nothing2_8 { get; set; }
        public IFCFLOWTERMINAL(string line)
        {
            IFCName = "IFCFLOWTERMINAL";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // Quotes are stripped from the identifier and from the three text fields after the
            // owner reference, so 'abc' becomes abc; reference fields are only trimmed.
            ID_kod_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim().Replace("'", "");
            // Each field ends at the next counted comma, so this layout holds only while no field
            // carries a comma of its own.
            IFCOWNERHISTORY_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            Pos_3 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim().Replace("'", "");
            Nothing_4 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ',', 4) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim().Replace("'", "");
            Pos2_5 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 4) + 1, CustomIndex.CustomIndexOf(line, ',', 5) - CustomIndex.CustomIndexOf(line, ',', 4) - 1).Trim().Replace("'", "");
            IFCLOCALPLACEMENT_6ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 5) + 1, CustomIndex.CustomIndexOf(line, ',', 6) - CustomIndex.CustomIndexOf(line, ',', 5) - 1).Trim();
            IFCPRODUCTDEFINITIONSHAPE_7ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 6) + 1, CustomIndex.CustomIndexOf(line, ',', 7) - CustomIndex.CustomIndexOf(line, ',', 6) - 1).Trim();
            IFCPRODUCTDEFINITIONSHAPE_7 = null;
            // The last field runs from comma 7 to the ')' counted 1, with its quotes left in
            // place.
            Nothing2_8 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 7) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 7) - 1).Trim();
        }
    }
}
