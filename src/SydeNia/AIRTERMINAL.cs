/*
 * Turns single text lines of an IFC STEP file into typed objects, one class per entity kind, plus
 * KONEKTOR for connector records. Each constructor takes one line such as #43 =
 * IFCREPRESENTATIONMAP(#42,#67); and stores the label before '=' in Kod. It then cuts out the
 * arguments between delimiter positions returned by CustomIndex.CustomIndexOf or by
 * IfcArguments.Split. References to other entities are kept as text in the ...ST properties, and
 * every matching object property is set to null, so linking entities happens outside these
 * constructors. Measured property values are converted to Revit internal units through
 * Autodesk.Revit.DB.UnitUtils.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SydeNia
{
    /// <summary>
    /// Holds one IFCREPRESENTATIONMAP line: a placement reference and a shape representation
    /// reference, each kept as text with an object slot beside it.
    /// </summary>
    class IFCREPRESENTATIONMAP
    {
        /// <summary>
        /// Entity label taken from the start of the line, e.g. "#43" for the sample line below;
        /// every class here fills Kod the same way.
        /// </summary>
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCAXIS2PLACEMENT3D_1ST { get; set; }
        /// <summary>
        /// Stays null after construction; only the reference text in IFCAXIS2PLACEMENT3D_1ST is
        /// filled here.
        /// </summary>
        public IFCAXIS2PLACEMENT3D IFCAXIS2PLACEMENT3D_1 { get; set; }
        public string IFCSHAPEREPRESENTATION_2ST { get; set; }
        public IFCSHAPEREPRESENTATION IFCSHAPEREPRESENTATION_2 { get; set; }

        public IFCREPRESENTATIONMAP(string line)
        {

            IFCName = "IFCREPRESENTATIONMAP";
            // The label is the text from '#' up to '=', trimmed, so the line must have a '#'
            // before its '='; otherwise Substring gets a negative length and throws.
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            //#43 = IFCREPRESENTATIONMAP(#42,#67);
            IFCAXIS2PLACEMENT3D_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCAXIS2PLACEMENT3D_1 = null;
            // The second argument runs from the first comma to the first closing parenthesis; in
            // the sample line this is #67. A line with more than two arguments would leave the
            // rest inside this string.
            IFCSHAPEREPRESENTATION_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            IFCSHAPEREPRESENTATION_2 = null;
        }
    }
    /// <summary>
    /// Holds one IFCAIRTERMINALTYPE line: identifier, owner history reference, name, three further
    /// text fields and a list of representation map references.
    /// </summary>
    class IFCAIRTERMINALTYPE
    {
        public string Kod { get; set; }

        public string IFCName { get; set; }
        /// <summary>
        /// The first argument with its single quotes removed.
        /// </summary>
        public string IFC_id_1 { get; set; } = null;
        // Teto hodnotu vyuzivam v Revitu do popisu souboru RFA.
        public string IFCOWNERHISTORY_2ST { get; set; }
        public string Name_3 { get; set; }
        public string x_4 { get; set; }
        public string x_5 { get; set; }
        public string x_6 { get; set; }
        /// <summary>
        /// One entry per comma-separated reference found in the nested parentheses, with spaces
        /// removed, e.g. "#43" and "#44" for (#43, #44).
        /// </summary>
        public List<string> IFCREPRESENTATIONMAP_7ST { get; set; }
        public List<IFCREPRESENTATIONMAP> IFCREPRESENTATIONMAP_7 { get; set; }

        public string id_8 { get; set; }
        public string x_9 { get; set; }
        public string typ_10 { get; set; }

        public IFCAIRTERMINALTYPE(string line)
        {

            IFCName = "IFCAIRTERMINALTYPE";
            // Same label extraction as in IFCREPRESENTATIONMAP: text from '#' to '=', trimmed.
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // Vazba na Revit....toto je jak Family Type Element Id
            IFC_id_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim().Replace("'", "");
            // Arguments 2 to 6 each sit between two consecutive comma positions (the first one
            // starts at '('). Quotes are stripped from the text fields but not from this
            // reference.
            IFCOWNERHISTORY_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            // The name also goes through CustomIndex.ConvertText after its quotes are removed.
            Name_3 = CustomIndex.ConvertText(line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim().Replace("'", ""));
            x_4 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ',', 4) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim().Replace("'", "");
            x_5 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 4) + 1, CustomIndex.CustomIndexOf(line, ',', 5) - CustomIndex.CustomIndexOf(line, ',', 4) - 1).Trim().Replace("'", "");
            x_6 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 5) + 1, CustomIndex.CustomIndexOf(line, ',', 6) - CustomIndex.CustomIndexOf(line, ',', 5) - 1).Trim().Replace("'", "");
            // The representation map list is the text between the second '(' and the first ')',
            // which assumes no earlier argument contains parentheses.
            string val = line.Substring(CustomIndex.CustomIndexOf(line, '(', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, '(', 2) - 1).Trim().Replace(" ", "");

            IFCREPRESENTATIONMAP_7ST = new List<string>();
            // Both branches give a list of at least one item: a single reference becomes a
            // one-item list, and empty parentheses give a list holding one empty string.
            if (val.Contains(","))
            {
                IFCREPRESENTATIONMAP_7ST = val.Split(',').ToList<string>();
            }
            else
            {
                IFCREPRESENTATIONMAP_7ST.Add(val);
            }
            // Stays null; only the reference strings are collected here.
            IFCREPRESENTATIONMAP_7 = null;
        }
    }
    /// <summary>
    /// Holds one IFCPROPERTYSINGLEVALUE line: the parameter name and its value, decoded into the
    /// typed property that matches the IFC measure keyword in the value text.
    /// </summary>
    class IFCPROPERTYSINGLEVALUE
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }

        public string ParameterName_1 { get; set; }
        public string Nothing_2 { get; set; }

        /// <summary>
        /// Null unless the value is an IFCLABEL.
        /// </summary>
        public string ParameterValueAsString_3 { get; set; }
        public double ParameterValueAsDouble_3 { get; set; }
        /// <summary>
        /// Int32.MinValue when the value is not an IFCINTEGER.
        /// </summary>
        public int ParameterValueAsInteger_3 { get; set; }

        /// <summary>
        /// This and each double property below hold double.MinValue when their keyword is absent.
        /// Callers must treat that number as "not set", not as a real value.
        /// </summary>
        public double ParameterValueAsVolume_3 { get; set; }
        public double ParameterValueAsArea_3 { get; set; }
        public double ParameterValueAsLength_3 { get; set; }
        public double ParameterValueAsMass_3 { get; set; }

        public double ParameterValueAsPressure_3 { get; set; }
        public double ParameterValueAsPower_3 { get; set; }
        public double ParameterValueAsVoltage_3 { get; set; }

        public double ParameterValueAsNoise_3 { get; set; }
        public double ParameterValueAsVOLUMETRICFLOWRATEMEASURE_3 { get; set; }
        public double ParameterValueAsElectricCurrent_3 { get; set; }

        public string Nothing_4 { get; set; }

        public IFCPROPERTYSINGLEVALUE(string line)
        {
            IFCName = "IFCPROPERTYSINGLEVALUE";
            // Label from '#' to '=' as in the other classes.
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // Vazba na Revit....toto je jak Family Type Element Id
            ParameterName_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim().Replace("'", "");
            ParameterName_1 = CustomIndex.ConvertText(ParameterName_1);

            Nothing_2 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            // The value text runs from the second comma to the last comma in the line, so commas
            // inside the value stay in it. For a value like IFCLENGTHMEASURE(2.5) the result is
            // that whole wrapped expression.
            string hodnoty = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, line.LastIndexOf(',') - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();

            // For a label, the keyword is removed and then the surrounding parentheses and quotes.
            // IFCLABEL('Abc') becomes Abc.
            ParameterValueAsString_3 = (hodnoty.Contains("IFCLABEL")) ? hodnoty.Replace("IFCLABEL", "")
                .TrimStart('(').TrimEnd(')').Trim('\'')
            : null;

            if (ParameterValueAsString_3 != null)
            {
                ParameterValueAsString_3 = CustomIndex.ConvertText(ParameterValueAsString_3);
            }

            // Each typed property below is filled only when its keyword appears in the value text.
            // Int32.Parse and double.Parse throw on text they cannot read, so a malformed number
            // stops the whole constructor.
            ParameterValueAsInteger_3 = (hodnoty.Contains("IFCINTEGER")) ? Int32.Parse(hodnoty.Replace("IFCINTEGER", "")
                .TrimStart('(').TrimEnd(')').Trim('\'')) : Int32.MinValue;

            // Plain reals are parsed with InvariantCulture, so '.' is the decimal separator
            // whatever the machine locale is.
            ParameterValueAsDouble_3 = (hodnoty.Contains("IFCREAL")) ? double.Parse(hodnoty.Replace("IFCREAL", "")
                .TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture) : double.MinValue;

            // Sound pressure level is stored as parsed, without unit conversion.
            ParameterValueAsNoise_3 = (hodnoty.Contains("IFCSOUNDPRESSURELEVELMEASURE")) ? double.Parse(hodnoty.Replace("IFCSOUNDPRESSURELEVELMEASURE", "")
                .TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture) : double.MinValue;

            // Flow rates are read as cubic metres per hour and converted to Revit internal units.
            ParameterValueAsVOLUMETRICFLOWRATEMEASURE_3 = (hodnoty.Contains("IFCVOLUMETRICFLOWRATEMEASURE"))
                ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCVOLUMETRICFLOWRATEMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.CubicMetersPerHour) : double.MinValue;

            // Volume, area, mass, pressure, voltage and current are each read in the SI unit named
            // in the call and converted to Revit internal units, with no extra factor.
            ParameterValueAsVolume_3 = (hodnoty.Contains("IFCVOLUMEMEASURE"))
                ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCVOLUMEMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.CubicMeters) : double.MinValue;

            ParameterValueAsArea_3 = (hodnoty.Contains("IFCAREAMEASURE"))
                ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCAREAMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.SquareMeters) : double.MinValue;

            // Length is converted from metres and then multiplied by CustomIndex.Jednotky, so the
            // stored value also depends on that shared factor.
            ParameterValueAsLength_3 = (hodnoty.Contains("IFCLENGTHMEASURE"))
                ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCLENGTHMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.Meters) * CustomIndex.Jednotky : double.MinValue;

            ParameterValueAsMass_3 = (hodnoty.Contains("IFCMASSMEASURE"))
                ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCMASSMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.Kilograms) : double.MinValue;

            ParameterValueAsPressure_3 = (hodnoty.Contains("IFCPRESSUREMEASURE"))
                ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCPRESSUREMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.Pascals) : double.MinValue;

            // Power is converted from watts and the result is then multiplied by 1000.
            ParameterValueAsPower_3 = (hodnoty.Contains("IFCPOWERMEASURE"))
            ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCPOWERMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.Watts) * 1000 : double.MinValue;

            ParameterValueAsVoltage_3 = (hodnoty.Contains("IFCELECTRICVOLTAGEMEASURE"))
                ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCELECTRICVOLTAGEMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.Volts) : double.MinValue;

            ParameterValueAsElectricCurrent_3 = (hodnoty.Contains("IFCELECTRICCURRENTMEASURE"))
                ? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(double.Parse(hodnoty.Replace("IFCELECTRICCURRENTMEASURE", "").TrimStart('(').TrimEnd(')').Trim('\''), NumberStyles.Any, CultureInfo.InvariantCulture), Autodesk.Revit.DB.UnitTypeId.Amperes) : double.MinValue;


            // The last argument is the text between the last comma and the last closing
            // parenthesis.
            Nothing_4 = line.Substring(line.LastIndexOf(',') + 1, line.LastIndexOf(')') - line.LastIndexOf(',') - 1).Trim();
        }
    }
    /// <summary>
    /// Holds one IFCPROPERTYSET line: identifier, owner history, group name, a fourth field and the
    /// list of property value references.
    /// </summary>
    class IFCPROPERTYSET
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFC_id_1 { get; set; }
        public string IFCOWNERHISTORY_2ST { get; set; }
        public string GroupName_3 { get; set; }
        public string Nothing_4 { get; set; }
       
        /// <summary>
        /// Reference strings of the property values, one per comma-separated item in the nested
        /// parentheses.
        /// </summary>
        public List<string> IFCPROPERTYSINGLEVALUE_5ST { get; set; }
        /// <summary>
        /// Stays null after construction; only the reference strings are filled here.
        /// </summary>
        public List<IFCPROPERTYSINGLEVALUE> IFCPROPERTYSINGLEVALUE_5 { get; set; }

        public IFCPROPERTYSET(string line)
        {
            IFCName = "IFCPROPERTYSET";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // Vazba na Revit....toto je jak Family Type Element Id
            IFC_id_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim().Replace("'", "");
            IFCOWNERHISTORY_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            GroupName_3 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim().Replace("'", "");

            Nothing_4 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ',', 4) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim().Replace("'", "");

            // The property list is taken from the second '(' to the first ')', with spaces
            // removed. Because of this, the earlier arguments must not contain parentheses.
            string val = line.Substring(CustomIndex.CustomIndexOf(line, '(', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, '(', 2) - 1).Trim().Replace(" ", "");

            IFCPROPERTYSINGLEVALUE_5ST = new List<string>();
            // As in IFCAIRTERMINALTYPE, a single reference gives a one-item list and an empty list
            // gives one empty string.
            if (val.Contains(","))
            {
                IFCPROPERTYSINGLEVALUE_5ST = val.Split(',').ToList<string>();
            }
            else
            {
                IFCPROPERTYSINGLEVALUE_5ST.Add(val);
            }
            IFCPROPERTYSINGLEVALUE_5 = null;
        }
    }
    /// <summary>
    /// Holds one IFCRELDEFINESBYPROPERTIES line, which links one or more flow terminal references
    /// to a property set reference.
    /// </summary>
    class IFCRELDEFINESBYPROPERTIES
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFC_id_1 { get; set; }
        public string IFCOWNERHISTORY_2ST { get; set; }
        public string Name_3 { get; set; }
        public string Name_4 { get; set; }
        public List<string> IFCFLOWTERMINAL_5ST { get; set; }
        public List<IFCFLOWTERMINAL> IFCFLOWTERMINAL_5 { get; set; }
        public string IFCPROPERTYSET_6ST { get; set; }
        public IFCPROPERTYSET IFCPROPERTYSET_6 { get; set; }

        public IFCRELDEFINESBYPROPERTIES(string line)
        {
            IFCName = "IFCRELDEFINESBYPROPERTIES";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();

            // The arguments come from IfcArguments.Split, and indexes 0 to 5 are read, so fewer
            // than six results throw IndexOutOfRangeException.
            string[] ids = IfcArguments.Split(line);
            IFC_id_1 = ids[0];
            IFCOWNERHISTORY_2ST = ids[1];
            // Both name fields go through CustomIndex.ConvertText; the identifier and owner
            // history are used as IfcArguments.Split returns them.
            Name_3 = CustomIndex.ConvertText(ids[2]);
            Name_4 = CustomIndex.ConvertText(ids[3]);

            IFCFLOWTERMINAL_5ST = new List<string>();
            // The fifth argument may itself be a comma-separated list of terminals, so it is split
            // again here. One reference gives a one-item list.
            if (ids[4].Contains(","))
            {
                IFCFLOWTERMINAL_5ST = ids[4].Split(',').ToList<string>();
            }
            else
            {
                IFCFLOWTERMINAL_5ST.Add(ids[4]);
            }
            IFCFLOWTERMINAL_5 = null;
            // The sixth argument is the single property set reference; the object is left null for
            // later resolution.
            IFCPROPERTYSET_6ST = ids[5];
            IFCPROPERTYSET_6 = null;
        }
    }

    /// <summary>
    /// Parses a connector record whose fields are comma separated but may contain quoted text with
    /// commas inside. The second field is the connector name, and its prefix picks which numeric
    /// fields are read.
    /// </summary>
    class KONEKTOR
    {
        /// <summary>
        /// The text before the first comma after trimming, which for a line like #5= X(1,'name',...
        /// includes everything up to the first comma.
        /// </summary>
        public string Objem_1 { get; set; } 
        public string IFCName { get; set; } 

        // to obsahuje jmeno konektoru....
        public string Konektor_2ST { get; set; } 

        /// <summary>
        /// Diameter, or width when a height follows. When the text cannot be parsed,
        /// double.TryParse leaves 0 here.
        /// </summary>
        public double Diameter_Width_numb_4 { get; set; }

        public double Height_numb_5 { get; set; }

        /// <summary>
        /// faze je faze V Revitu = Total Number fazi a je to jina hodnota nez v IFC
        /// </summary>
        public double faze_numb_4 { get; set; }
        /// <summary>
        /// Voltage and current are read only for connectors whose name starts with "ep"; otherwise
        /// they keep the default 0.
        /// </summary>
        public double voltage_numb_5 { get; set; }
        public double amp_numb_6 { get; set; }

        //faze V IFC je number of pole !!!!!!!!!!!!!!!!!!!!!! Number of Poles

        // 7 a 8 jsou textove rozvadovace NEM
        public string cable_7 { get; set; }
        /// <summary>
        /// Read only for "ep" connectors, as the seventh field.
        /// </summary>
        public string jisteni_8 { get; set; }

        /// <summary>
        /// Stays double.MinValue unless the record has exactly five fields; in that case a value
        /// that does not parse becomes 0.
        /// </summary>
        public double flow_9 { get; set; } = double.MinValue;
        public double pressure_10 { get; set; } = double.MinValue;

        public KONEKTOR(string line)
        {
            
            // Zkratim si ten string.....
            IFCName = "KONEKTOR";
            // Drops everything before the first '#' and everything from the last ')' on, so the
            // trailing closing parenthesis does not end up in the last field.
            line = line.Substring(line.IndexOf("#")).Trim();
            line = line.Substring(0, line.LastIndexOf(")")).Trim();           

            string[] ar;
            List<string> ll = new List<string>();
            List<string> ss = new List<string>();

            // Only if has ' characters
            if (line.Contains('\''))
            {
                // Splitting on quotes puts quoted text at odd indexes and the text between quotes
                // at even ones. For a, 'x,y', b the pieces are "a, ", "x,y", ", b".
                ar = line.Split('\'');
                // Each quoted piece is moved into ss, and the token "&&&" is put in its place, so
                // commas inside quotes cannot split fields.
                for (int f = 1; f < ar.Count(); f += 2)
                {
                    ll.Add(ar[f - 1].Trim());
                    ll.Add("&&&");
                    ss.Add(ar[f].Trim());
                }
                // Adds the text after the last quote, which the loop skips because it steps over
                // pairs.
                ll.Add(ar[ar.Count() - 1].Trim());
            }

            // The joined text splits cleanly on commas. In the example, "a,&&&,b" becomes "a",
            // "&&&", "b".
            ar = string.Join("", ll.ToArray()).Split(',');
            // Each placeholder is replaced, in order, by the next quoted text with its quotes put
            // back. The inner break ensures every quoted piece fills only the first remaining
            // "&&&".
            for (int i = 0; i < ss.Count(); i++)
            {
                for (int j = 0; j < ar.Count(); j++)
                {
                    if (ar[j] == "&&&")
                    {
                        ar[j] = ("'" + ss[i] + "'");
                        break;
                    }
                }
            }

            // Field 0 and field 1 exist in any record this parser accepts; the name has its quotes
            // and spaces removed.
            Objem_1 = ar[0].Trim();
            Konektor_2ST = ar[1].Trim('\'').Trim();

            // Connectors whose names do not start with "ep" or "ec" are read by field count. Three
            // fields give a diameter, four give width and height, five give diameter, flow and
            // pressure, and any other count reads only the diameter.
            if (!(Konektor_2ST.StartsWith("ep") || Konektor_2ST.StartsWith("ec")))
            {
                if (ar.Length == 4)
                {
                    string rr = ar[2].Trim('\'').Trim();
                    double xx = 1;
                    // double.TryParse always writes its out value, so a failed parse stores 0 and
                    // the initial 1 never survives.
                    double.TryParse(rr, NumberStyles.Any, CultureInfo.InvariantCulture, out xx);
                    Diameter_Width_numb_4 = xx;

                    string rr1 = ar[3].Trim('\'').Trim();
                    double xx1 = 1;
                    double.TryParse(rr1, NumberStyles.Any, CultureInfo.InvariantCulture, out xx1);
                    Height_numb_5 = xx1;
                    
                }
                else if (ar.Length == 3)
                {
                    string rr = ar[2].Trim('\'').Trim();
                    double xx = 1;
                    double.TryParse(rr, NumberStyles.Any, CultureInfo.InvariantCulture, out xx);
                    Diameter_Width_numb_4 = xx;
                }
                else if (ar.Length == 5)
                {
                    string rr = ar[2].Trim('\'').Trim();
                    double xx = 1;
                    double.TryParse(rr, NumberStyles.Any, CultureInfo.InvariantCulture, out xx);
                    Diameter_Width_numb_4 = xx;

                    string rr1 = ar[3].Trim('\'').Trim();
                    double xx1 = Double.MinValue;
                    // This MinValue start is likewise replaced by 0 on a failed parse, so only
                    // records with fewer than five fields keep flow_9 at double.MinValue.
                    double.TryParse(rr1, NumberStyles.Any, CultureInfo.InvariantCulture, out xx1);
                    flow_9 = xx1;

                    string rr2 = ar[4].Trim('\'').Trim();
                    double xx2 = Double.MinValue;
                    double.TryParse(rr2, NumberStyles.Any, CultureInfo.InvariantCulture, out xx2);
                    pressure_10 = xx2;
                }
                else {
                    
                    string rr = ar[2].Trim('\'').Trim();
                    double xx = 1;
                    double.TryParse(rr, NumberStyles.Any, CultureInfo.InvariantCulture, out xx);
                    Diameter_Width_numb_4 = xx;
                }
            }
            else
            {
                // "ep" records must have at least seven fields: phases, voltage, current, then two
                // text fields. "ec" records take no fields past the name.
                if (Konektor_2ST.StartsWith("ep"))
                {                    
                    string rr = ar[2].Trim('\'').Trim();
                    double xx = 0;
                    double.TryParse(rr, NumberStyles.Any, CultureInfo.InvariantCulture, out xx);
                    faze_numb_4 = xx;

                    string rr1 = ar[3].Trim('\'').Trim();
                    double xx1 = 0;
                    double.TryParse(rr1, NumberStyles.Any, CultureInfo.InvariantCulture, out xx1);
                    voltage_numb_5 = xx1;

                    string rr2 = ar[4].Trim('\'').Trim();
                    double xx2 = 0;
                    double.TryParse(rr2, NumberStyles.Any, CultureInfo.InvariantCulture, out xx2);
                    amp_numb_6 = xx2;

                    // The two text fields only have their quotes and spaces removed; they are not
                    // parsed.
                    cable_7 = ar[5].Trim('\'').Trim();
                    jisteni_8 = ar[6].Trim('\'').Trim();
                }
            }
        }

    }

/// <summary>
/// Holds one IFCCIRCLEPROFILEDEF line: profile type, name, a 2D placement reference and the radius.
/// </summary>
class IFCCIRCLEPROFILEDEF
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string Area_1 { get; set; }
        public string Jmeno_2 { get; set; }
        public string IFCAXIS2PLACEMENT2D_3ST { get; set; }
        public IFCAXIS2PLACEMENT2D IFCAXIS2PLACEMENT2D_3 { get; set; }
        /// <summary>
        /// Radius parsed from the last argument. It stays 0 if that text is not a number
        /// InvariantCulture can read.
        /// </summary>
        public double polomer_4 { get; set; } = 0;

        public IFCCIRCLEPROFILEDEF(string line)
        {
            //#198 = IFCCIRCLEPROFILEDEF(.AREA.,$,#204,45.)
            //#196 = IFCCIRCLEPROFILEDEF(.AREA.,$,#202,.45.);
            IFCName = "IFCCIRCLEPROFILEDEF";
            // Label from '#' to '=' as in the other classes.
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1),
                CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // The profile type keeps its dots, e.g. .AREA. from the sample lines.
            Area_1 = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1,
                CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            // The name has its quotes removed; a '$' in that position is kept as "$".
            Jmeno_2 = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1,
                CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim().Replace("'", "");
            IFCAXIS2PLACEMENT2D_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1,
                CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            IFCAXIS2PLACEMENT2D_3 = null;
            // The radius text runs from the third comma to the first ')'. For the first sample
            // line this is "45.", which parses to 45.
            double.TryParse(line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1,
                CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim(),
                NumberStyles.Any, CultureInfo.InvariantCulture, out double h);
            polomer_4 = h;
        }
    }

    /// <summary>
    /// Holds one IFCAXIS2PLACEMENT3D line: a location point reference and two direction references.
    /// </summary>
    class IFCAXIS2PLACEMENT3D
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCCARTESIANPOINT_1ST { get; set; }
        public IFCCARTESIANPOINT IFCCARTESIANPOINT_1 { get; set; }
        public string IFCDIRECTION_2ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_2 { get; set; }
        public string IFCDIRECTION_3ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_3 { get; set; }

        public IFCAXIS2PLACEMENT3D(string line)
        {
            //#202 = IFCAXIS2PLACEMENT3D(#203,#205,#207);
            IFCName = "IFCAXIS2PLACEMENT3D";
            // Label from '#' to '=' as in the other classes.
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // The three references lie between '(' and the first comma, between the two commas,
            // and between the second comma and ')'. The sample line gives #203, #205 and #207.
            IFCCARTESIANPOINT_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCCARTESIANPOINT_1 = null;
            IFCDIRECTION_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            IFCDIRECTION_2 = null;
            IFCDIRECTION_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            IFCDIRECTION_3 = null;
        }
    }

    /// <summary>
    /// Holds one IFCEXTRUDEDAREASOLID line: profile, placement and direction references, plus the
    /// extrusion depth.
    /// </summary>
    class IFCEXTRUDEDAREASOLID
    {
        public string Kod { get; set; }
        public string IFCName { get; set; }
        public string IFCCIRCLEPROFILEDEF_1ST { get; set; }
        public IFCCIRCLEPROFILEDEF IFCCIRCLEPROFILEDEF_1 { get; set; }
        public string IFCARBITRARYCLOSEDPROFILEDEF_1ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF IFCARBITRARYCLOSEDPROFILEDEF_1 { get; set; }
        public string IFCAXIS2PLACEMENT3D_2ST { get; set; }
        public IFCAXIS2PLACEMENT3D IFCAXIS2PLACEMENT3D_2 { get; set; }
        public string IFCDIRECTION_3ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_3 { get; set; }
        /// <summary>
        /// Depth parsed from the last argument; it stays 0 if that text does not parse.
        /// </summary>
        public double delka_4 { get; set; } = 0;

        public IFCEXTRUDEDAREASOLID(string line)
        {
            //#204 = IFCEXTRUDEDAREASOLID(#198,#202,#206,20.);
            IFCName = "IFCEXTRUDEDAREASOLID";
            Kod = line.Substring(CustomIndex.CustomIndexOf(line, '#', 1), CustomIndex.CustomIndexOf(line, '=', 1) - CustomIndex.CustomIndexOf(line, '#', 1)).Trim();
            // The first argument goes into both profile reference fields, so that the same
            // reference can be matched against either profile kind.
            IFCCIRCLEPROFILEDEF_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCCIRCLEPROFILEDEF_1 = null;
            IFCARBITRARYCLOSEDPROFILEDEF_1ST = line.Substring(CustomIndex.CustomIndexOf(line, '(', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 1) - CustomIndex.CustomIndexOf(line, '(', 1) - 1).Trim();
            IFCARBITRARYCLOSEDPROFILEDEF_1 = null;
            // The placement lies between the first and second comma and the direction between the
            // second and third; the sample line gives #202 and #206.
            IFCAXIS2PLACEMENT3D_2ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 1) + 1, CustomIndex.CustomIndexOf(line, ',', 2) - CustomIndex.CustomIndexOf(line, ',', 1) - 1).Trim();
            IFCAXIS2PLACEMENT3D_2 = null;
            IFCDIRECTION_3ST = line.Substring(CustomIndex.CustomIndexOf(line, ',', 2) + 1, CustomIndex.CustomIndexOf(line, ',', 3) - CustomIndex.CustomIndexOf(line, ',', 2) - 1).Trim();
            IFCDIRECTION_3 = null;
            // The depth text runs from the third comma to the first ')'. In the sample line it is
            // "20.", which parses to 20.
            double.TryParse(line.Substring(CustomIndex.CustomIndexOf(line, ',', 3) + 1, CustomIndex.CustomIndexOf(line, ')', 1) - CustomIndex.CustomIndexOf(line, ',', 3) - 1).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out double h);
            delka_4 = h;
        }
    }
}
