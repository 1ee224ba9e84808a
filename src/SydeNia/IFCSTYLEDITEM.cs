/*
 * Five readers for styling records each turn one line into fields through IfcArguments.Split,
 * which strips quotes and outer list parentheses and trims each field. The property types chain
 * them: a styled item lists style assignments, an assignment lists surface styles, a surface style
 * lists renderings, and a rendering points to a colour. Codes are stored as text, and these
 * constructors fill no object list or object. Each constructor reads fixed positions of the split
 * result, so a line with fewer fields than it reads throws IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    /// <summary>
    /// The first field is kept as a single code and the second as a list of codes. Quoted text
    /// arrives without its quotes through IfcArguments.Split.
    /// </summary>
    internal class IFCSTYLEDITEM
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCEXTRUDEDAREASOLID_1ST { get; set; }
        public IFCEXTRUDEDAREASOLID IFCEXTRUDEDAREASOLID_1 { get; set; }
        public List<string> IFCPRESENTATIONSTYLEASSIGNMENT_2ST { get; set; }
        public List<IFCPRESENTATIONSTYLEASSIGNMENT> IFCPRESENTATIONSTYLEASSIGNMENT_2 { get; set; }
        public string Nothing_3 { get; set; }
        public IFCSTYLEDITEM(string line)
        {
            IFCName = "IFCSTYLEDITEM";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // Split returns the fields after '(' and before the last ')', so "#9=
            // IFCSTYLEDITEM(#8,(#6),$);" gives "#8", "#6" and "$".
            var res = IfcArguments.Split(line);
            IFCEXTRUDEDAREASOLID_1ST = res[0];

            IFCPRESENTATIONSTYLEASSIGNMENT_2ST = new List<string>();
            // Split has already removed the list's outer parentheses, so a comma here means
            // several codes; the trims catch any that are left, and a single code becomes a
            // one-entry list.
            if (res[1].Contains(","))
                IFCPRESENTATIONSTYLEASSIGNMENT_2ST = res[1].Trim(')').Trim('(').Split(',').ToList();
            else
                IFCPRESENTATIONSTYLEASSIGNMENT_2ST.Add(res[1].Trim(')').Trim('(').Trim());
            // The third field is kept as its trimmed raw text.
            Nothing_3 = res[2];
        }
    }
    internal class IFCPRESENTATIONSTYLEASSIGNMENT
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public List<string> IFCSURFACESTYLE_1ST { get; set; }
        public List<IFCSURFACESTYLE> IFCSURFACESTYLE_1 { get; set; }
        public IFCPRESENTATIONSTYLEASSIGNMENT(string line)
        {
            IFCName = "IFCPRESENTATIONSTYLEASSIGNMENT";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            var res = IfcArguments.Split(line);
            IFCSURFACESTYLE_1ST = new List<string>();
            // The surface style codes follow the same list rule as above; only the first field is
            // read.
            if (res[0].Contains(","))
                IFCSURFACESTYLE_1ST = res[0].Trim(')').Trim('(').Split(',').ToList();
            else
                IFCSURFACESTYLE_1ST.Add(res[0].Trim(')').Trim('(').Trim());

        }
    }
    /// <summary>
    /// Name_1 and Text_2 are the first two fields, already unquoted by IfcArguments.Split before
    /// ConvertText.
    /// </summary>
    internal class IFCSURFACESTYLE
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string Name_1 { get; set; }
        public string Text_2 { get; set; }
        public List<string> IFCSURFACESTYLERENDERING_3ST { get; set; }
        public List<IFCSURFACESTYLERENDERING> IFCSURFACESTYLERENDERING_3 { get; set; }
        public IFCSURFACESTYLE(string line)
        {
            IFCName = "IFCSURFACESTYLE";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            var res = IfcArguments.Split(line);
            Name_1 = CustomIndex.ConvertText(res[0]);
            Text_2 = CustomIndex.ConvertText(res[1]);
            IFCSURFACESTYLERENDERING_3ST = new List<string>();
            // The third field is the rendering list; "(#30,#31)" arrives as "#30,#31" and splits
            // into two codes.
            if (res[2].Contains(","))
                IFCSURFACESTYLERENDERING_3ST = res[2].Trim(')').Trim('(').Split(',').ToList();
            else
                IFCSURFACESTYLERENDERING_3ST.Add(res[2].Trim(')').Trim('(').Trim());

        }
    }
    internal class IFCSURFACESTYLERENDERING
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCCOLOURRGB_1ST { get; set; }
        public IFCCOLOURRGB IFCCOLOURRGB_1 { get; set; }
        public double Visibility_2 { get; set; }
        public string Nothing_3 { get; set; }
        public string Nothing_4 { get; set; }
        public string Nothing_5 { get; set; }
        public string Nothing_6 { get; set; }
        public string Nothing_7 { get; set; }
        public IFCSURFACESTYLERENDERING(string line)
        {
            IFCName = "IFCSURFACESTYLERENDERING";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            var res = IfcArguments.Split(line);
            // The colour reference is kept as '#' text; IFCCOLOURRGB_1 is not set here.
            IFCCOLOURRGB_1ST = res[0];
            // An unset transparency, "$", counts as 0, fully opaque.
            Visibility_2 = double.TryParse(res[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double visibility) ? visibility : 0;
            // The remaining five fields are kept as raw text, '$' included.
            Nothing_3 = res[2];
            Nothing_4 = res[3];
            Nothing_5 = res[4];
            Nothing_6 = res[5];
            Nothing_7 = res[6];
        }
    }
    internal class IFCCOLOURRGB
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string Nothing_1 { get; set; }
        public double R_2 { get; set; }
        public double G_3 { get; set; }
        public double B_4 { get; set; }
        public IFCCOLOURRGB(string line)
        {
            IFCName = "IFCCOLOURRGB";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            var res = IfcArguments.Split(line);
            Nothing_1 = res[0];
            // Unlike the rendering's transparency, each channel uses double.Parse, so a '$' or
            // other non-number throws FormatException; "#5= IFCCOLOURRGB($,0.5,0.25,1.);" gives
            // 0.5, 0.25 and 1.
            R_2 = double.Parse(res[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            G_3 = double.Parse(res[2], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            B_4 = double.Parse(res[3], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
