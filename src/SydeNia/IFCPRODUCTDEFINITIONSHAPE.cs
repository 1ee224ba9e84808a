/*
 * Four record readers, one per class, each turn a single record line into string fields by slicing
 * between the bracket and comma positions that CustomIndex.CustomIndexOf gives. References to
 * other records stay as '#' text in the ST properties, and the matching object properties are null
 * after construction. The property types chain the classes: a product definition shape points to a
 * shape representation, a shape representation lists mapped items, and a mapped item points to a
 * transformation operator. No constructor here reads another record.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    internal class IFCPRODUCTDEFINITIONSHAPE
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string Nothing_1 { get; set; }
        public string Nothing_2 { get; set; }
        public string IFCSHAPEREPRESENTATION_3ST { get; set; }
        public IFCSHAPEREPRESENTATION IFCSHAPEREPRESENTATION_3 { get; set; }
        public IFCPRODUCTDEFINITIONSHAPE(string line)
        {
            IFCName = "IFCPRODUCTDEFINITIONSHAPE";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // The two leading fields keep their raw text with quotes removed, so an unset field
            // stays "$".
            Nothing_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim().Replace("'", "");
            Nothing_2 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim().Replace("'", "");
            // The representation list is taken between the '(' counted 2 and the ')' counted 1 and
            // kept as one string, not split: "#50= IFCPRODUCTDEFINITIONSHAPE($,$,(#48));" gives
            // "#48", and two entries give "#48,#49".
            IFCSHAPEREPRESENTATION_3ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, '(', 2) - 1).Trim();
            IFCSHAPEREPRESENTATION_3 = null;
        }
    }
    internal class IFCSHAPEREPRESENTATION
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCGEOMETRICREPRESENTATIONSUBCONTEXT_1ST { get; set; }
        public string Body_2 { get; set; }
        public string Text_3 { get; set; }
        public List<string> IFCMAPPEDITEM_4ST { get; set; }
        public List<IFCMAPPEDITEM> IFCMAPPEDITEM_4 { get; set; }
        public List<string> IFCREPRESENTATIONMAP_4ST { get; set; }
        public List<IFCREPRESENTATIONMAP> IFCREPRESENTATIONMAP_4 { get; set; }
        public IFCSHAPEREPRESENTATION(string line)
        {
            IFCName = "IFCSHAPEREPRESENTATION";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            IFCGEOMETRICREPRESENTATIONSUBCONTEXT_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            Body_2 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim().Replace("'", "");
            Text_3 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim().Replace("'", "");
            // Spaces are removed from the list text so split entries come out as bare codes, e.g.
            // "(#40, #41)" gives "#40" and "#41".
            var IFCMAPPEDITEM_REPRESENTATIONMAP = line.Substring(CustomIndex.CustomIndexOf(line, '(', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, '(', 2) - 1).Trim().Replace(" ", "");
            IFCMAPPEDITEM_4ST = new List<string>();
            IFCREPRESENTATIONMAP_4ST = new List<string>();
            // Without a comma the whole text becomes the single entry, so an empty list "()"
            // yields one empty string rather than an empty list.
            if (IFCMAPPEDITEM_REPRESENTATIONMAP.Contains(","))
            {
                IFCMAPPEDITEM_4ST = IFCMAPPEDITEM_REPRESENTATIONMAP.Split(',').ToList();
                // Both lists get the same codes but as separate List instances, since each comes
                // from its own Split call; changing one leaves the other as it is.
                IFCREPRESENTATIONMAP_4ST = IFCMAPPEDITEM_REPRESENTATIONMAP.Split(',').ToList();
            }
            else
            {
                IFCMAPPEDITEM_4ST.Add(IFCMAPPEDITEM_REPRESENTATIONMAP);
                IFCREPRESENTATIONMAP_4ST.Add(IFCMAPPEDITEM_REPRESENTATIONMAP);
            }
            // The object lists stay null; only the code lists are filled here.
            IFCMAPPEDITEM_4 = null;
            IFCREPRESENTATIONMAP_4 = null;
        }
    }
    internal class IFCMAPPEDITEM
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCREPRESENTATIONMAP_1ST { get; set; }
        public IFCREPRESENTATIONMAP IFCREPRESENTATIONMAP_1 { get; set; }
        public string IFCCARTESIANTRANSFORMATIONOPERATOR3D_2ST { get; set; }
        public IFCCARTESIANTRANSFORMATIONOPERATOR3D IFCCARTESIANTRANSFORMATIONOPERATOR3D_2 { get; set; }
        public IFCMAPPEDITEM(string line)
        {
            IFCName = "IFCMAPPEDITEM";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // The first field is the map reference and the text from comma 1 to the ')' counted 1
            // is the operator reference, both kept as '#' text.
            IFCREPRESENTATIONMAP_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCREPRESENTATIONMAP_1 = null;
            IFCCARTESIANTRANSFORMATIONOPERATOR3D_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            IFCCARTESIANTRANSFORMATIONOPERATOR3D_2 = null;
        }
    }
    internal class IFCCARTESIANTRANSFORMATIONOPERATOR3D
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCDIRECTION_XST { get; set; }
        public IFCDIRECTION IFCDIRECTION_X { get; set; }
        public string IFCDIRECTION_YST { get; set; }
        public IFCDIRECTION IFCDIRECTION_Y { get; set; }
        public string IFCCARTESIANPOINT_3ST { get; set; }
        public IFCCARTESIANPOINT IFCCARTESIANPOINT_3 { get; set; }
        public string Size { get; set; }
        public string IFCDIRECTION_ZST { get; set; }
        public IFCDIRECTION IFCDIRECTION_Z { get; set; }
        public IFCCARTESIANTRANSFORMATIONOPERATOR3D(string line)
        {
            IFCName = "IFCCARTESIANTRANSFORMATIONOPERATOR3D";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // The X and Y direction references are fields one and two, kept with their '#'.
            IFCDIRECTION_XST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCDIRECTION_YST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            IFCCARTESIANPOINT_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            IFCCARTESIANPOINT_3 = null;
            // Size is kept as raw text, not parsed, so "$" or "1." come through unchanged.
            Size = line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ',', 4) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim();
            // The Z reference is the fifth field, ending at the ')' counted 1; none of the three
            // direction objects is set here, so all stay null.
            IFCDIRECTION_ZST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 4) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 4) - 1).Trim();
        }
    }
}
