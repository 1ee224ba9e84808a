/*
 * Reads one type-assignment record line into a quoted identifier, an owner-history reference, two
 * text fields, a list of terminal references and a final type reference, all kept as text while
 * the object properties stay null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    internal class IFCRELDEFINESBYTYPE
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string ID_kod_1 { get; set; }
        public string IFCOWNERHISTORY_2ST { get; set; }
        public string Nothing_3 { get; set; }
        public string Nothing_4 { get; set; }
        public List<string> IFCFLOWTERMINAL_5ST { get; set; }
        public List<IFCFLOWTERMINAL> IFCFLOWTERMINAL_5 { get; set; }
        public string IFCUNITARYEQUIPMENTTYPE_6ST { get; set; }
        public IFCUNITARYEQUIPMENTTYPE IFCUNITARYEQUIPMENTTYPE_6 { get; set; }
        public IFCRELDEFINESBYTYPE(string line)
        {
            IFCName = "IFCRELDEFINESBYTYPE";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // Quotes are stripped from the identifier and both text fields; the owner reference is
            // only trimmed.
            ID_kod_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim().Replace("'", "");
            IFCOWNERHISTORY_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            Nothing_3 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim().Replace("'", "");
            Nothing_4 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ',', 4) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim().Replace("'", "");
            // The list sits between the '(' counted 2 and the ')' counted 1, has its spaces
            // removed and is split on commas: "(#60, #61)" gives "#60" and "#61", and "(#60)"
            // gives one entry.
            var IFCFLOWTERMINAL_spl_5 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, '(', 2) - 1).Trim().Replace(" ", "");
            IFCFLOWTERMINAL_5ST = new List<string>();
            if (IFCFLOWTERMINAL_spl_5.Contains(","))
                IFCFLOWTERMINAL_5ST = IFCFLOWTERMINAL_spl_5.Split(',').ToList();
            else
                IFCFLOWTERMINAL_5ST.Add(IFCFLOWTERMINAL_spl_5);
            // The type reference is everything after the last comma with quotes, ')' and ';'
            // removed, so ",#70);" gives "#70".
            IFCUNITARYEQUIPMENTTYPE_6ST = line.Substring(line.LastIndexOf(",") + 1).Replace("'", "").Replace(")", "").Replace(";","").Trim();
        }
    }
}
