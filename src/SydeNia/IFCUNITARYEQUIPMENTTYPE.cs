using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    internal class IFCUNITARYEQUIPMENTTYPE
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string ID_kod_1 { get; set; }
        public string IFCOWNERHISTORY_2ST { get; set; }
        public string Name_3 { get; set; }
        public string Nothing_4 { get; set; }
        public string Nothing_5 { get; set; }
        public string Nothing_6 { get; set; }
        public List<string> IFCREPRESENTATIONMAP_7ST { get; set; }
        public List<IFCREPRESENTATIONMAP> IFCREPRESENTATIONMAP_7 { get; set; }
        public string Name_8 { get; set; }
        public string Nothing_9 { get; set; }
        public string Type_10 { get; set; }
        public IFCUNITARYEQUIPMENTTYPE(string line)
        {
            IFCName = "IFCUNITARYEQUIPMENTTYPE";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // res holds the fields in order, with quotes and list parentheses already removed, so
            // a list field reads "#7,#8".
            var res = IfcArguments.Split(line);
            ID_kod_1 = res[0];
            IFCOWNERHISTORY_2ST = res[1];
            Name_3 = CustomIndex.ConvertText(res[2]);
            Nothing_4 = res[3];
            Nothing_5 = res[4];
            Nothing_6 = res[5];
            IFCREPRESENTATIONMAP_7ST = new List<string>();
            // Codes split from a longer list keep any spaces around them; only the quotes and
            // brackets are gone.
            if (res[6].Contains(","))
                IFCREPRESENTATIONMAP_7ST = res[6].Trim(')').Trim('(').Split(',').ToList();
            else
                IFCREPRESENTATIONMAP_7ST.Add(res[6].Trim(')').Trim('('));
            Name_8 = CustomIndex.ConvertText(res[7]);
            Nothing_9 = res[8];
            Type_10 = res[9];
        }
    }
    static class IfcArguments
    {
        /// <summary>
        /// Splits a record's argument text into top-level fields. Quoted text is swapped out first,
        /// so commas or parentheses inside it never split a field; parenthesised lists go next,
        /// then commas. For example, "'a,b',#3,(#7,#8),$" gives "a,b", "#3", "#7,#8", "$". Only the
        /// outer parentheses of a field are taken off, so a nested list keeps its inner ones, and a
        /// typed value such as IFCLABEL('x') gives its value, x.
        /// </summary>
        internal static string[] Split(string s)
        {
            //take all in internal '' and remove them, and save
            var res = s.Substring(s.IndexOf("(") + 1, s.LastIndexOf(")") - s.IndexOf("(") - 1).Trim().Split('\'');
            // After splitting on quotes, the odd-indexed pieces are the quoted contents.
            var text = new string[res.Length / 2];
            for (int i = 0; i < text.Length; i++)
            {
                text[i] = res[i * 2 + 1];
                res[i * 2 + 1] = "$$$$&&&&";
            }
            
            //take all in internal () and remove them, and save
            var res1 = string.Join("", res);
            var lists = new List<string>();
            var outside = new System.Text.StringBuilder();
            for (int i = 0, depth = 0, start = 0; i < res1.Length; i++)
            {
                if (res1[i] == '(' && depth++ == 0) start = i + 1;
                else if (res1[i] == ')' && --depth == 0) { lists.Add(res1.Substring(start, i - start)); outside.Append("$$$$**&&&&"); }
                else if (depth == 0) outside.Append(res1[i]);
            }
            //take all other parameters
            var res2 = outside.ToString().Split(',');
            int c = 0, c2 = 0;
            for (int i = 0; i < res2.Length; i++)
            {
                // Placeholders are restored in the order they were taken out, so the counters c
                // and c2 pair each one with its saved text, also where a text stands in a list.
                if (res2[i].EndsWith("$$$$**&&&&"))
                {
                    res2[i] = lists[c];
                    c++;
                }
                for (int k; (k = res2[i].IndexOf("$$$$&&&&")) >= 0; c2++)
                {
                    res2[i] = res2[i].Remove(k, 8).Insert(k, text[c2]);
                }
            }

            //Clean whole
            for (int i = 0; i < res2.Length; i++)
            {
                res2[i] = res2[i].Trim();
            }


            return res2;
        }
    }
}
