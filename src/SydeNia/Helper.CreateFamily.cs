/*
 * Converts a text-based IFC product file into a Revit family. The file is read line by line, and
 * each recognised entity line becomes an object in a list for its type; those objects are then
 * linked to one another by matching their reference codes against each object's Kod. The linked
 * solids become Volume records. For each flow terminal or energy conversion device, the code
 * copies the embedded family template for the running Revit version to the temp folder, opens it
 * and fills it through CreateGeometryAndTransform and the property sets. It then saves the family
 * where the user chooses, or loads it into the project and places instances. The file's length
 * unit is stored in the shared CustomIndex.Jednotky before the geometry pass, and all project
 * changes run inside one transaction group.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media.Media3D;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace SydeNia
{
    static partial class Helper
    {
        /// <summary>
        /// Nothing is returned; all results are side effects. path names the IFC text file, uiapp
        /// supplies the open documents and the Revit version, uidoc is used for interactive
        /// placement, doc is the project that receives the family, and app opens the temporary
        /// family file. When saveFamily is true, the family is saved to a user-chosen file instead
        /// of being loaded and placed.
        /// </summary>
        public static void CreateFamily(string path, UIApplication uiapp, UIDocument uidoc, Document doc, Autodesk.Revit.ApplicationServices.Application app, bool saveFamily = false)
        {
            // CustomIndex.Jednotky is static and shared, so it is reset at the start of every
            // import; a millimetre factor left by an earlier file therefore cannot carry over into
            // this one.
            CustomIndex.Jednotky = 1;
            try
            {
                //načtu text IFC souboru
                string data = System.IO.File.ReadAllText(path, System.Text.Encoding.Default);
                //najdu položku IFC o autorovi a datumu
                int pozice = data.IndexOf("FILE_NAME");
                // This finds the semicolon that ends the FILE_NAME header record. If the file has
                // no FILE_NAME, pozice is -1 and the following Substring throws; the outer catch
                // then ends the method without any message.
                int konec = data.IndexOf(";", pozice + 1);
                // Newlines are removed so that a header record written over several lines becomes
                // one string before it is split on commas.
                string ifcAuthor = data.Substring(pozice, konec - pozice).Replace(Environment.NewLine, "");
                //získám autora a datum z IFC
                string autor = ifcAuthor.Split(',')[2].Trim().Trim('(').Trim(')').Trim().Trim('\'').Replace("\\\\","\\");
                // The fourth comma-separated field is cleaned the same way. It is later written
                // into a family type parameter named by Import2.LorberiaCode.
                string datum = ifcAuthor.Split(',')[3].Trim().Trim('(').Trim(')').Trim().Trim('\'');

                // This collects one Volume per usable solid profile. Every mapped item of every
                // terminal later receives the full list through CreateGeometryAndTransform.
                List<Volume> volumes = new List<Volume>();

                //přepínače !!!
                bool první = true;

                // There is one list per recognised IFC entity type. Each entity is first filled
                // only from its own line, with references kept as code strings, and is linked to
                // the objects it references after the whole file has been read.
                List<IFCARBITRARYCLOSEDPROFILEDEF> IFCARBITRARYCLOSEDPROFILEDEF = new List<IFCARBITRARYCLOSEDPROFILEDEF>();
                List<IFCCARTESIANPOINT> IFCCARTESIANPOINT = new List<IFCCARTESIANPOINT>();
                List<IFCCOMPOSITECURVE> IFCCOMPOSITECURVE = new List<IFCCOMPOSITECURVE>();
                List<IFCCOMPOSITECURVESEGMENT> IFCCOMPOSITECURVESEGMENT = new List<IFCCOMPOSITECURVESEGMENT>();
                List<IFCTRIMMEDCURVE> IFCTRIMMEDCURVE = new List<IFCTRIMMEDCURVE>();
                List<IFCCIRCLE> IFCCIRCLE = new List<IFCCIRCLE>();
                List<IFCPOLYLINE> IFCPOLYLINE = new List<IFCPOLYLINE>();
                List<IFCDIRECTION> ifcdirection = new List<IFCDIRECTION>();
                List<IFCAXIS2PLACEMENT3D> ifcaxis2placement3d = new List<IFCAXIS2PLACEMENT3D>();
                List<IFCCIRCLEPROFILEDEF> IFCCIRCLEPROFILEDEF = new List<IFCCIRCLEPROFILEDEF>();
                List<IFCAXIS1PLACEMENT> IFCAXIS1PLACEMENT = new List<IFCAXIS1PLACEMENT>();
                List<KONEKTOR> konektors = new List<KONEKTOR>();
                List<IFCAXIS2PLACEMENT2D> IFCAXIS2PLACEMENT2D = new List<IFCAXIS2PLACEMENT2D>();
                List<IFCEXTRUDEDAREASOLID> EXTRUDEDAREASOLID = new List<IFCEXTRUDEDAREASOLID>();
                List<IFCREVOLVEDAREASOLID> REVOLVEDAREASOLID = new List<IFCREVOLVEDAREASOLID>();
                List<IFCREVOLVEDAREASOLIDTAPERED> REVOLVEDAREASOLIDTAPERED = new List<IFCREVOLVEDAREASOLIDTAPERED>();
                List<IFCEXTRUDEDAREASOLIDTAPERED> EXTRUDEDAREASOLIDTAPERED = new List<IFCEXTRUDEDAREASOLIDTAPERED>();
                List<IFCFLOWTERMINAL> IFCFLOWTERMINAL = new List<IFCFLOWTERMINAL>();
                List<IFCPRODUCTDEFINITIONSHAPE> IFCPRODUCTDEFINITIONSHAPE = new List<IFCPRODUCTDEFINITIONSHAPE>();
                List<IFCSHAPEREPRESENTATION> IFCSHAPEREPRESENTATION = new List<IFCSHAPEREPRESENTATION>();
                List<IFCMAPPEDITEM> IFCMAPPEDITEM = new List<IFCMAPPEDITEM>();
                List<IFCREPRESENTATIONMAP> IFCREPRESENTATIONMAP = new List<IFCREPRESENTATIONMAP>();
                List<IFCAIRTERMINALTYPE> IFCAIRTERMINALTYPE = new List<IFCAIRTERMINALTYPE>();
                List<IFCPROPERTYSINGLEVALUE> IFCPROPERTYSINGLEVALUE = new List<IFCPROPERTYSINGLEVALUE>();
                List<IFCPROPERTYSET> IFCPROPERTYSET = new List<IFCPROPERTYSET>();
                List<IFCRELDEFINESBYPROPERTIES> IFCRELDEFINESBYPROPERTIES = new List<IFCRELDEFINESBYPROPERTIES>();
                List<IFCSIUNIT> IFCSIUNIT = new List<IFCSIUNIT>();
                List<IFCUNITASSIGNMENT> IFCUNITASSIGNMENT = new List<IFCUNITASSIGNMENT>();
                List<IFCCARTESIANTRANSFORMATIONOPERATOR3D> IFCCARTESIANTRANSFORMATIONOPERATOR3D = new List<IFCCARTESIANTRANSFORMATIONOPERATOR3D>();
                List<IFCRELDEFINESBYTYPE> IFCRELDEFINESBYTYPE = new List<IFCRELDEFINESBYTYPE>();
                List<IFCUNITARYEQUIPMENTTYPE> IFCUNITARYEQUIPMENTTYPE = new List<IFCUNITARYEQUIPMENTTYPE>();
                List<IFCSTYLEDITEM> IFCSTYLEDITEM = new List<IFCSTYLEDITEM>();
                List<IFCPRESENTATIONSTYLEASSIGNMENT> IFCPRESENTATIONSTYLEASSIGNMENT = new List<IFCPRESENTATIONSTYLEASSIGNMENT>();
                List<IFCSURFACESTYLE> IFCSURFACESTYLE = new List<IFCSURFACESTYLE>();
                List<IFCSURFACESTYLERENDERING> IFCSURFACESTYLERENDERING = new List<IFCSURFACESTYLERENDERING>();
                List<IFCCOLOURRGB> IFCCOLOURRGB = new List<IFCCOLOURRGB>();

                // The first pass reads only unit records, so the length scale is known before any
                // geometry line is parsed in the second pass. Lines are split on
                // Environment.NewLine, so each entity must sit on its own line ending with the
                // platform newline.
                foreach (string line in data.Split([Environment.NewLine], StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line.Contains("IFCUNITASSIGNMENT"))
                    {
                        // A line whose constructor throws is skipped without notice. The same
                        // pattern is used for every entity type below.
                        try
                        {
                            IFCUNITASSIGNMENT.Add(new IFCUNITASSIGNMENT(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCSIUNIT"))
                    {
                        try
                        {
                            IFCSIUNIT.Add(new IFCSIUNIT(line));
                        }
                        catch
                        {
                        }
                    }
                }
                // When the file has no unit assignment, the factor stays at 1.
                CustomIndex.Jednotky = 1;
                if (IFCUNITASSIGNMENT.Count > 0)
                {
                    //spárování názvů jednotek a jednotek
                    foreach (var item in IFCUNITASSIGNMENT)
                    {
                        // Each unit assignment receives every SI unit whose Kod occurs in its list
                        // of referenced codes, in the order the units appear in the file.
                        item.IFCSIUNIT_1 = IFCSIUNIT.Where(a => item.IFCSIUNIT_1ST.Contains(a.Kod)).ToList();
                    }
                    // Only the first unit assignment is examined, and the loop stops at the first
                    // length unit measured in metres.
                    foreach (IFCSIUNIT item in IFCUNITASSIGNMENT.FirstOrDefault().IFCSIUNIT_1)
                    {
                        //BaseUnit Prefixes
                        if (item.X2 == ".LENGTHUNIT." && item.X3 == ".MILLI." && item.X4 == ".METRE.")
                        {
                            // A millimetre length unit sets the factor to 0.001, a thousandth of a
                            // metre per file unit.
                            CustomIndex.Jednotky = 0.001;
                            break;
                        }
                        else if (item.X2 == ".LENGTHUNIT." && item.X3 != ".MILLI." && item.X4 == ".METRE.")
                        {
                            // Any prefix other than .MILLI., or no prefix, lands here and keeps
                            // the factor at 1.
                            CustomIndex.Jednotky = 1;
                            break;
                        }
                    }
                }
                // The unit lists are emptied because the second pass parses unit lines again;
                // without this, every unit would appear twice.
                IFCUNITASSIGNMENT = new List<IFCUNITASSIGNMENT>();
                IFCSIUNIT = new List<IFCSIUNIT>();
                //vytravím všechny základní geometrie z plna
                foreach (string line in data.Split([Environment.NewLine], StringSplitOptions.RemoveEmptyEntries))
                {
                    //Geometrie z plna pro soupis ploch
                    if (line.Contains("IFCARBITRARYCLOSEDPROFILEDEF"))
                    {
                        try
                        {
                            IFCARBITRARYCLOSEDPROFILEDEF.Add(new IFCARBITRARYCLOSEDPROFILEDEF(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCCOMPOSITECURVESEGMENT"))
                    {
                        // This branch must stay ahead of the IFCCOMPOSITECURVE test below, which
                        // also matches segment lines.
                        try
                        {
                            IFCCOMPOSITECURVESEGMENT.Add(new IFCCOMPOSITECURVESEGMENT(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCCARTESIANTRANSFORMATIONOPERATOR3D"))
                    {
                        // Transformation operators are parsed here so that mapped items can later
                        // link to the operator that positions their representation map.
                        try
                        {
                            IFCCARTESIANTRANSFORMATIONOPERATOR3D.Add(new IFCCARTESIANTRANSFORMATIONOPERATOR3D(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCSIUNIT"))
                    {
                        try
                        {
                            IFCSIUNIT.Add(new IFCSIUNIT(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCUNITASSIGNMENT"))
                    {
                        try
                        {
                            IFCUNITASSIGNMENT.Add(new IFCUNITASSIGNMENT(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCCOMPOSITECURVE") && !line.Contains("IFCCOMPOSITECURVESEGMENT"))
                    {
                        // The extra exclusion keeps segment lines out of this list even if the
                        // branch order above changes.
                        try
                        {
                            IFCCOMPOSITECURVE.Add(new IFCCOMPOSITECURVE(line));
                        }
                        catch
                        {
                        }
                    }

                    else if (line.Contains("IFCTRIMMEDCURVE"))
                    {
                        try
                        {
                            IFCTRIMMEDCURVE.Add(new IFCTRIMMEDCURVE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCCIRCLE") && !line.Contains("IFCCIRCLEPROFILEDEF"))
                    {
                        // Circle profile definitions also contain "IFCCIRCLE", so they are
                        // excluded here and handled by their own branch further down.
                        try
                        {
                            IFCCIRCLE.Add(new IFCCIRCLE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCAXIS2PLACEMENT2D"))
                    {
                        try
                        {
                            IFCAXIS2PLACEMENT2D.Add(new IFCAXIS2PLACEMENT2D(line));
                        }
                        catch
                        {
                        }
                    }
                    //Geometrie z plna pro drátěné modely
                    else if (line.Contains("IFCUNITARYEQUIPMENTTYPE"))
                    {
                        // The Name_8 of these type entities becomes both the family name checked
                        // against the project and the template file name.
                        try
                        {
                            IFCUNITARYEQUIPMENTTYPE.Add(new IFCUNITARYEQUIPMENTTYPE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCCIRCLEPROFILEDEF"))
                    {
                        try
                        {
                            IFCCIRCLEPROFILEDEF.Add(new IFCCIRCLEPROFILEDEF(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCCARTESIANPOINT"))
                    {
                        // Points are kept with their Kod so that placements, polylines and
                        // operators can look them up by reference.
                        try
                        {
                            IFCCARTESIANPOINT.Add(new IFCCARTESIANPOINT(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCPOLYLINE"))
                    {
                        try
                        {
                            IFCPOLYLINE.Add(new IFCPOLYLINE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCDIRECTION"))
                    {
                        try
                        {
                            ifcdirection.Add(new IFCDIRECTION(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCCOLOURRGB"))
                    {
                        try
                        {
                            // Colours are parsed so that surface style renderings can link to
                            // them. Only extruded solids later read any style data.
                            IFCCOLOURRGB.Add(new IFCCOLOURRGB(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCSURFACESTYLERENDERING"))
                    {
                        try
                        {
                            // This branch must precede the IFCSURFACESTYLE test, whose name is a
                            // prefix of this one.
                            IFCSURFACESTYLERENDERING.Add(new IFCSURFACESTYLERENDERING(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCSURFACESTYLE"))
                    {
                        try
                        {
                            IFCSURFACESTYLE.Add(new IFCSURFACESTYLE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCPRESENTATIONSTYLEASSIGNMENT"))
                    {
                        try
                        {
                            IFCPRESENTATIONSTYLEASSIGNMENT.Add(new IFCPRESENTATIONSTYLEASSIGNMENT(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCSTYLEDITEM"))
                    {
                        try
                        {
                            IFCSTYLEDITEM.Add(new IFCSTYLEDITEM(line));
                        }
                        catch
                        {
                        }
                    }
                    //základní geometrie
                    else if (line.Contains("IFCAXIS2PLACEMENT3D"))
                    {
                        try
                        {
                            // The 3D placements give each solid its origin and two direction
                            // vectors, and they are also used by representation maps and circles.
                            ifcaxis2placement3d.Add(new IFCAXIS2PLACEMENT3D(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCAXIS1PLACEMENT"))
                    {
                        try
                        {
                            IFCAXIS1PLACEMENT.Add(new IFCAXIS1PLACEMENT(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCEXTRUDEDAREASOLID") && !line.Contains("IFCEXTRUDEDAREASOLIDTAPERED"))
                    {
                        try
                        {
                            // Tapered extrusions contain this name as a prefix, so they are
                            // excluded here and caught by the later TAPERED branch.
                            EXTRUDEDAREASOLID.Add(new IFCEXTRUDEDAREASOLID(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCREVOLVEDAREASOLID") && !line.Contains("IFCREVOLVEDAREASOLIDTAPERED"))
                    {
                        try
                        {
                            REVOLVEDAREASOLID.Add(new IFCREVOLVEDAREASOLID(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCREVOLVEDAREASOLIDTAPERED"))
                    {
                        try
                        {
                            // Tapered solids have a second profile, stored in the _5 references,
                            // which the linking phase resolves separately.
                            REVOLVEDAREASOLIDTAPERED.Add(new IFCREVOLVEDAREASOLIDTAPERED(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCEXTRUDEDAREASOLIDTAPERED"))
                    {
                        try
                        {
                            EXTRUDEDAREASOLIDTAPERED.Add(new IFCEXTRUDEDAREASOLIDTAPERED(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCFLOWTERMINAL") || line.Contains("IFCENERGYCONVERSIONDEVICE"))
                    {
                        try
                        {
                            // Energy conversion devices are stored in the same list as flow
                            // terminals, so both produce a family in the creation loop.
                            IFCFLOWTERMINAL.Add(new IFCFLOWTERMINAL(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCRELDEFINESBYTYPE"))
                    {
                        try
                        {
                            IFCRELDEFINESBYTYPE.Add(new IFCRELDEFINESBYTYPE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCPRODUCTDEFINITIONSHAPE"))
                    {
                        try
                        {
                            IFCPRODUCTDEFINITIONSHAPE.Add(new IFCPRODUCTDEFINITIONSHAPE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCSHAPEREPRESENTATION"))
                    {
                        try
                        {
                            IFCSHAPEREPRESENTATION.Add(new IFCSHAPEREPRESENTATION(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCMAPPEDITEM"))
                    {
                        try
                        {
                            IFCMAPPEDITEM.Add(new IFCMAPPEDITEM(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCREPRESENTATIONMAP"))
                    {
                        try
                        {
                            IFCREPRESENTATIONMAP.Add(new IFCREPRESENTATIONMAP(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCAIRTERMINALTYPE"))
                    {
                        try
                        {
                            IFCAIRTERMINALTYPE.Add(new IFCAIRTERMINALTYPE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCPROPERTYSINGLEVALUE"))
                    {
                        try
                        {
                            IFCPROPERTYSINGLEVALUE.Add(new IFCPROPERTYSINGLEVALUE(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCPROPERTYSET"))
                    {
                        try
                        {
                            IFCPROPERTYSET.Add(new IFCPROPERTYSET(line));
                        }
                        catch
                        {
                        }
                    }
                    else if (line.Contains("IFCRELDEFINESBYPROPERTIES"))
                    {
                        try
                        {
                            IFCRELDEFINESBYPROPERTIES.Add(new IFCRELDEFINESBYPROPERTIES(line));
                        }
                        catch
                        {
                        }
                    }
                    //Konektory
                    else if (line.Contains("/*||("))
                    {
                        try
                        {
                            // Lines carrying this marker are parsed as connector records. The
                            // else-if chain means a line that matched an entity branch above is
                            // never read as a connector.
                            konektors.Add(new KONEKTOR(line));
                        }
                        catch
                        {

                        }
                    }
                }

                // The linking phase resolves every stored reference code to the object whose Kod
                // matches it. A missing code leaves null, and the geometry code later runs into
                // that null and drops the solid. Because the entity types are classes, a link set
                // in a later loop is still seen through links made earlier, so the order of these
                // loops does not matter.
                foreach (IFCCIRCLEPROFILEDEF item in IFCCIRCLEPROFILEDEF)
                {
                    item.IFCAXIS2PLACEMENT2D_3 = IFCAXIS2PLACEMENT2D.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT2D_3ST);
                }
                // Units from the second pass are linked again in the same way as in the first
                // pass.
                foreach (var item in IFCUNITASSIGNMENT)
                {
                    item.IFCSIUNIT_1 = IFCSIUNIT.Where(a => item.IFCSIUNIT_1ST.Contains(a.Kod)).ToList();
                }
                foreach (var item in IFCAXIS2PLACEMENT2D)
                {
                    // A 2D placement resolves its location point and direction. Circle profiles
                    // and circles read the centre from the point.
                    item.IFCCARTESIANPOINT_1 = IFCCARTESIANPOINT.FirstOrDefault(a => a.Kod == item.IFCCARTESIANPOINT_1ST);
                    item.IFCDIRECTION_2 = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_2ST);
                }
                foreach (var item in IFCCARTESIANTRANSFORMATIONOPERATOR3D)
                {
                    // Each operator receives its origin point and its three axis directions.
                    item.IFCCARTESIANPOINT_3 = IFCCARTESIANPOINT.FirstOrDefault(a => a.Kod == item.IFCCARTESIANPOINT_3ST);
                    item.IFCDIRECTION_X = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_XST);
                    item.IFCDIRECTION_Y = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_YST);
                    item.IFCDIRECTION_Z = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_ZST);
                }
                foreach (var item in ifcaxis2placement3d)
                {
                    // A 3D placement resolves its origin and its two direction references. The
                    // Volume constructors pass these as a pair in the order _2, then _3.
                    item.IFCCARTESIANPOINT_1 = IFCCARTESIANPOINT.FirstOrDefault(a => a.Kod == item.IFCCARTESIANPOINT_1ST);
                    item.IFCDIRECTION_2 = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_2ST);
                    item.IFCDIRECTION_3 = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_3ST);
                }
                foreach (var item in IFCAXIS1PLACEMENT)
                {
                    item.IFCCARTESIANPOINT_1 = IFCCARTESIANPOINT.FirstOrDefault(a => a.Kod == item.IFCCARTESIANPOINT_1ST);
                    item.IFCDIRECTION_2 = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_2ST);
                }
                //Načtení výpočta k tvarovkám
                foreach (IFCEXTRUDEDAREASOLID item in EXTRUDEDAREASOLID)
                {
                    // An extruded solid links to either a circle or an arbitrary closed profile;
                    // the other reference stays null. It also links to its placement and to its
                    // extrusion direction.
                    item.IFCCIRCLEPROFILEDEF_1 = IFCCIRCLEPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCCIRCLEPROFILEDEF_1ST);
                    item.IFCARBITRARYCLOSEDPROFILEDEF_1 = IFCARBITRARYCLOSEDPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    item.IFCAXIS2PLACEMENT3D_2 = ifcaxis2placement3d.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT3D_2ST);
                    item.IFCDIRECTION_3 = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_3ST);
                }
                foreach (IFCREVOLVEDAREASOLID item in REVOLVEDAREASOLID)
                {
                    // A revolved solid links to an axis placement instead of a direction. That
                    // placement gives the axis point and direction of the revolution.
                    item.IFCCIRCLEPROFILEDEF_1 = IFCCIRCLEPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCCIRCLEPROFILEDEF_1ST);
                    item.IFCARBITRARYCLOSEDPROFILEDEF_1 = IFCARBITRARYCLOSEDPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    item.IFCAXIS2PLACEMENT3D_2 = ifcaxis2placement3d.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT3D_2ST);
                    item.IFCAXIS1PLACEMENT_3 = IFCAXIS1PLACEMENT.FirstOrDefault(a => a.Kod == item.IFCAXIS1PLACEMENT_3ST);
                }
                foreach (IFCREVOLVEDAREASOLIDTAPERED item in REVOLVEDAREASOLIDTAPERED)
                {
                    item.IFCCIRCLEPROFILEDEF_1 = IFCCIRCLEPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCCIRCLEPROFILEDEF_1ST);
                    item.IFCARBITRARYCLOSEDPROFILEDEF_1 = IFCARBITRARYCLOSEDPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    item.IFCAXIS2PLACEMENT3D_2 = ifcaxis2placement3d.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT3D_2ST);
                    item.IFCAXIS1PLACEMENT_3 = IFCAXIS1PLACEMENT.FirstOrDefault(a => a.Kod == item.IFCAXIS1PLACEMENT_3ST);
                    // The _5 references hold the end profile of a tapered solid. Start and end may
                    // be of different kinds.
                    item.IFCCIRCLEPROFILEDEF_5 = IFCCIRCLEPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCCIRCLEPROFILEDEF_5ST);
                    item.IFCARBITRARYCLOSEDPROFILEDEF_5 = IFCARBITRARYCLOSEDPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCARBITRARYCLOSEDPROFILEDEF_5ST);

                }
                foreach (IFCEXTRUDEDAREASOLIDTAPERED item in EXTRUDEDAREASOLIDTAPERED)
                {
                    item.IFCCIRCLEPROFILEDEF_1 = IFCCIRCLEPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCCIRCLEPROFILEDEF_1ST);
                    item.IFCARBITRARYCLOSEDPROFILEDEF_1 = IFCARBITRARYCLOSEDPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    item.IFCAXIS2PLACEMENT3D_2 = ifcaxis2placement3d.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT3D_2ST);
                    item.IFCDIRECTION_3 = ifcdirection.FirstOrDefault(a => a.Kod == item.IFCDIRECTION_3ST);
                    item.IFCCIRCLEPROFILEDEF_5 = IFCCIRCLEPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCCIRCLEPROFILEDEF_5ST);
                    item.IFCARBITRARYCLOSEDPROFILEDEF_5 = IFCARBITRARYCLOSEDPROFILEDEF.FirstOrDefault(a => a.Kod == item.IFCARBITRARYCLOSEDPROFILEDEF_5ST);


                }
                foreach (IFCFLOWTERMINAL item in IFCFLOWTERMINAL)
                {
                    // Each terminal's product shape leads, through shape representations and
                    // mapped items, to the geometry used for its family.
                    item.IFCPRODUCTDEFINITIONSHAPE_7 = IFCPRODUCTDEFINITIONSHAPE.FirstOrDefault(a => a.Kod == item.IFCPRODUCTDEFINITIONSHAPE_7ST);
                }
                foreach (IFCSURFACESTYLERENDERING item in IFCSURFACESTYLERENDERING)
                {
                    item.IFCCOLOURRGB_1 = IFCCOLOURRGB.FirstOrDefault(a => a.Kod == item.IFCCOLOURRGB_1ST);
                }
                foreach (IFCSURFACESTYLE item in IFCSURFACESTYLE)
                {
                    // This and the next links form the colour chain: styled item, assignment,
                    // surface style, rendering, colour. Where(...Contains) keeps the file order of
                    // the target list, not the order of the references.
                    item.IFCSURFACESTYLERENDERING_3 = IFCSURFACESTYLERENDERING.Where(a => item.IFCSURFACESTYLERENDERING_3ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCPRESENTATIONSTYLEASSIGNMENT item in IFCPRESENTATIONSTYLEASSIGNMENT)
                {
                    item.IFCSURFACESTYLE_1 = IFCSURFACESTYLE.Where(a => item.IFCSURFACESTYLE_1ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCSTYLEDITEM item in IFCSTYLEDITEM)
                {
                    // Only extruded solids can be styled through this link, and only the first
                    // assignment of each styled item is used later.
                    item.IFCEXTRUDEDAREASOLID_1 = EXTRUDEDAREASOLID.FirstOrDefault(a => a.Kod == item.IFCEXTRUDEDAREASOLID_1ST);
                    item.IFCPRESENTATIONSTYLEASSIGNMENT_2 = IFCPRESENTATIONSTYLEASSIGNMENT.Where(a => item.IFCPRESENTATIONSTYLEASSIGNMENT_2ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCRELDEFINESBYTYPE item in IFCRELDEFINESBYTYPE)
                {
                    // A type relation links a set of terminals to their equipment type. The
                    // creation loop uses it to find each terminal's family name.
                    item.IFCFLOWTERMINAL_5 = IFCFLOWTERMINAL.Where(a => item.IFCFLOWTERMINAL_5ST.Contains(a.Kod)).ToList();
                    item.IFCUNITARYEQUIPMENTTYPE_6 = IFCUNITARYEQUIPMENTTYPE.FirstOrDefault(a => a.Kod == item.IFCUNITARYEQUIPMENTTYPE_6ST);
                }
                foreach (IFCPRODUCTDEFINITIONSHAPE item in IFCPRODUCTDEFINITIONSHAPE)
                {
                    item.IFCSHAPEREPRESENTATION_3 = IFCSHAPEREPRESENTATION.FirstOrDefault(a => a.Kod == item.IFCSHAPEREPRESENTATION_3ST);
                }
                foreach (IFCSHAPEREPRESENTATION item in IFCSHAPEREPRESENTATION)
                {
                    // A shape representation may list several mapped items. Each mapped item
                    // becomes one call to CreateGeometryAndTransform.
                    item.IFCMAPPEDITEM_4 = IFCMAPPEDITEM.Where(a => item.IFCMAPPEDITEM_4ST.Contains(a.Kod)).ToList();
                    item.IFCREPRESENTATIONMAP_4 = IFCREPRESENTATIONMAP.Where(a => item.IFCREPRESENTATIONMAP_4ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCMAPPEDITEM item in IFCMAPPEDITEM)
                {
                    // A mapped item resolves the map it instantiates and the operator that
                    // positions it.
                    item.IFCREPRESENTATIONMAP_1 = IFCREPRESENTATIONMAP.FirstOrDefault(a => a.Kod == item.IFCREPRESENTATIONMAP_1ST);
                    item.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2 = IFCCARTESIANTRANSFORMATIONOPERATOR3D.FirstOrDefault(a => a.Kod == item.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2ST);
                }
                foreach (IFCREPRESENTATIONMAP item in IFCREPRESENTATIONMAP)
                {
                    item.IFCAXIS2PLACEMENT3D_1 = ifcaxis2placement3d.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT3D_1ST);
                    item.IFCSHAPEREPRESENTATION_2 = IFCSHAPEREPRESENTATION.FirstOrDefault(a => a.Kod == item.IFCSHAPEREPRESENTATION_2ST);
                }
                foreach (IFCAIRTERMINALTYPE item in IFCAIRTERMINALTYPE)
                {
                    item.IFCREPRESENTATIONMAP_7 = IFCREPRESENTATIONMAP.Where(a => item.IFCREPRESENTATIONMAP_7ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCPROPERTYSET item in IFCPROPERTYSET)
                {
                    // A property set collects its single values, and a property relation ties a
                    // set to the terminals it describes.
                    item.IFCPROPERTYSINGLEVALUE_5 = IFCPROPERTYSINGLEVALUE.Where(a => item.IFCPROPERTYSINGLEVALUE_5ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCRELDEFINESBYPROPERTIES item in IFCRELDEFINESBYPROPERTIES)
                {
                    item.IFCFLOWTERMINAL_5 = IFCFLOWTERMINAL.Where(a => item.IFCFLOWTERMINAL_5ST.Contains(a.Kod)).ToList();
                    item.IFCPROPERTYSET_6 = IFCPROPERTYSET.FirstOrDefault(a => a.Kod == item.IFCPROPERTYSET_6ST);
                }
                // Polyline points are resolved one reference at a time, so the point order and any
                // repeated point are kept, and an unknown code adds a null entry. For example,
                // references #5,#6,#7,#5 give four points with #5 at both ends; a
                // Where(...Contains) lookup would return only three points in file order.
                foreach (IFCPOLYLINE item in IFCPOLYLINE)
                {
                    item.IFCCARTESIANPOINT_1 = new List<IFCCARTESIANPOINT>();
                    foreach (string s in item.IFCCARTESIANPOINT_1ST)
                    {
                        item.IFCCARTESIANPOINT_1.Add(IFCCARTESIANPOINT.FirstOrDefault(a => s == a.Kod));
                    }
                }
                foreach (IFCARBITRARYCLOSEDPROFILEDEF item in IFCARBITRARYCLOSEDPROFILEDEF)
                {
                    // An arbitrary profile has either a polyline or a composite curve as its
                    // outline. The geometry code checks both references.
                    item.IFCPOLYLINE_3 = IFCPOLYLINE.FirstOrDefault(a => a.Kod == item.IFCPOLYLINE_3ST);
                    item.IFCCOMPOSITECURVE_3 = IFCCOMPOSITECURVE.FirstOrDefault(a => a.Kod == item.IFCCOMPOSITECURVE_3ST);
                }
                foreach (IFCCOMPOSITECURVE item in IFCCOMPOSITECURVE)
                {
                    // Segments are taken in the order the composite curve lists them.
                    item.IFCCOMPOSITECURVESEGMENT_1 = IFCCOMPOSITECURVESEGMENT.Where(a => item.IFCCOMPOSITECURVESEGMENT_1ST.Contains(a.Kod)).OrderBy(a => item.IFCCOMPOSITECURVESEGMENT_1ST.IndexOf(a.Kod)).ToList();
                }
                foreach (IFCCOMPOSITECURVESEGMENT item in IFCCOMPOSITECURVESEGMENT)
                {
                    // A segment is either a straight polyline or a trimmed circle. The geometry
                    // code prefers the polyline when both are set.
                    item.IFCPOLYLINE_3 = IFCPOLYLINE.FirstOrDefault(a => a.Kod == item.IFCPOLYLINE_3ST);
                    item.IFCTRIMMEDCURVE_3 = IFCTRIMMEDCURVE.FirstOrDefault(a => a.Kod == item.IFCTRIMMEDCURVE_3ST);
                }
                foreach (IFCTRIMMEDCURVE item in IFCTRIMMEDCURVE)
                {
                    item.IFCCIRCLE_1 = IFCCIRCLE.FirstOrDefault(a => a.Kod == item.IFCCIRCLE_1ST);
                }
                foreach (IFCCIRCLE item in IFCCIRCLE)
                {
                    // A circle links both a 2D and a 3D placement. The geometry code reads the
                    // centre only from the 2D placement.
                    item.IFCAXIS2PLACEMENT2D_1 = IFCAXIS2PLACEMENT2D.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT2D_1ST);
                    item.IFCAXIS2PLACEMENT3D_1 = ifcaxis2placement3d.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT3D_1ST);
                }
                // One family name is collected per equipment type in the file, so a file with two
                // types produces two names to check.
                List<string> familynames = new List<string>();
                foreach (IFCUNITARYEQUIPMENTTYPE item in IFCUNITARYEQUIPMENTTYPE)
                {
                    familynames.Add(item.Name_8);
                }
                List<bool> familyLoad = new List<bool>();
                foreach (string item in familynames)
                {
                    // Only backslash and slash become underscores for this comparison with open
                    // document titles and instance names.
                    string familyNameWithoutSpecialSymbols = item.Replace("\\", "_").Replace("/", "_");
                    // If a document with the same title, minus ".rfa", is already open, the import
                    // stops after the warning, before any geometry is built.
                    if (uiapp.Application.Documents.OfType<Document>().Select(a => a.Title.Replace(".rfa", "")).Contains(familyNameWithoutSpecialSymbols))
                    {
                        string message = "";
                        string titulek = "";
                        // The message and caption come from the language tables at indexes 7 and
                        // 13 for the current App.Lang; English is used for any other language. The
                        // same scheme with index 8 follows below.
                        if (App.Lang == LanguageType.Czech)
                        {
                            message = string.Format(Language.LangCZ[7], familyNameWithoutSpecialSymbols);
                            titulek = Language.LangCZ[13];
                        }
                        else if (App.Lang == LanguageType.Russian)
                        {
                            message = string.Format(Language.LangRU[7], familyNameWithoutSpecialSymbols);
                            titulek = Language.LangRU[13];
                        }
                        else if (App.Lang == LanguageType.German)
                        {
                            message = string.Format(Language.LangDE[7], familyNameWithoutSpecialSymbols);
                            titulek = Language.LangDE[13];
                        }
                        else
                        {
                            message = string.Format(Language.LangEN[7], familyNameWithoutSpecialSymbols);
                            titulek = Language.LangEN[13];
                        }
                        ShowWarning(message, titulek, false);
                        // This return ends the whole import. No family is created for any name.
                        return;
                    }
                    else
                    {
                        // load is true when the project has no instance of a family with this
                        // name. familyLoad keeps one flag per name, and placement later happens
                        // only if every flag is true.
                        bool load = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().FirstOrDefault(a => a.Symbol.FamilyName == familyNameWithoutSpecialSymbols) == null;
                        familyLoad.Add(load);
                        // When the family is being loaded into a project that already holds
                        // instances of it, the user must confirm with Yes. Any other answer ends
                        // the import.
                        if (!saveFamily && !load)
                        {
                            string message = "";
                            string titulek = "";
                            if (App.Lang == LanguageType.Czech)
                            {
                                message = string.Format(Language.LangCZ[8], familyNameWithoutSpecialSymbols);
                                titulek = Language.LangCZ[13];
                            }
                            else if (App.Lang == LanguageType.Russian)
                            {
                                message = string.Format(Language.LangRU[8], familyNameWithoutSpecialSymbols);
                                titulek = Language.LangRU[13];
                            }
                            else if (App.Lang == LanguageType.German)
                            {
                                message = string.Format(Language.LangDE[8], familyNameWithoutSpecialSymbols);
                                titulek = Language.LangDE[13];
                            }
                            else
                            {
                                message = string.Format(Language.LangEN[8], familyNameWithoutSpecialSymbols);
                                titulek = Language.LangEN[13];
                            }
                            if (!ShowWarning(message, titulek, true))
                            {
                                return;
                            }
                        }
                    }
                }
                // Each extruded solid becomes one Volume per profile kind it has. An exception
                // anywhere in the chain, for example a null placement or direction, drops the
                // whole solid through the empty catch, and Volumes already added for it stay in
                // the list.
                foreach (IFCEXTRUDEDAREASOLID item in EXTRUDEDAREASOLID)
                {
                    try
                    {
                        bool barva = false;
                        double barvaVisibility = 0;
                        // A solid counts as coloured when some styled item references its code.
                        // Revolved and tapered solids are always passed as uncoloured, with
                        // visibility 0.
                        if (IFCSTYLEDITEM.Select(a => a.IFCEXTRUDEDAREASOLID_1ST).Contains(item.Kod))
                        {
                            barva = true;
                            // The visibility value is taken from the first entry at each level of
                            // the style chain. An empty list at any level throws, and the solid is
                            // skipped.
                            barvaVisibility = IFCSTYLEDITEM.FirstOrDefault(a=>a.IFCEXTRUDEDAREASOLID_1ST == item.Kod).IFCPRESENTATIONSTYLEASSIGNMENT_2.FirstOrDefault().IFCSURFACESTYLE_1.FirstOrDefault().IFCSURFACESTYLERENDERING_3.FirstOrDefault().Visibility_2;
                        }

                        // This list holds the segments of a composite outline, in segment order:
                        // point lists for straight parts and PartCircle arcs for trimmed circles.
                        List<CurveCL> listcurves = new List<CurveCL>();
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT curve in item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    // A polyline segment contributes its resolved points as one
                                    // piece of the outline.
                                    listcurves.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    // A trimmed circle becomes an arc with the circle's 2D centre,
                                    // its radius and the two trimming parameter values.
                                    listcurves.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }

                            }

                        }

                        // For a circle profile, the axis-point slot is null, and the extrusion
                        // direction, the placement directions and the depth delka_4 are passed
                        // together with the profile centre and radius. The second-profile slots
                        // are left empty.
                        if (item.IFCCIRCLEPROFILEDEF_1 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, item.IFCDIRECTION_3.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, item.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, item.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, null, barva, barvaVisibility));
                        }

                        // For a polyline outline, the radius slots are 0 and the profile is passed
                        // as its list of points.
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, item.IFCDIRECTION_3.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, null, null, 0, 0, item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, barva, barvaVisibility));
                        }

                        // Composite outlines are passed in the curve-list slot. Only a solid that
                        // had at least one segment reaches this branch.
                        if (listcurves.Count != 0)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, item.IFCDIRECTION_3.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, null, null, 0, 0, null, null, listcurves, null, barva, barvaVisibility));
                        }
                    }
                    catch
                    {
                    }

                }
                // Revolved solids follow the same three profile cases as extrusions. The axis
                // point and direction come from the 1D axis placement, and the angle uhel_4 takes
                // the place of the depth.
                foreach (IFCREVOLVEDAREASOLID item in REVOLVEDAREASOLID)
                {
                    try
                    {
                        List<CurveCL> listcurves = new List<CurveCL>();
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT curve in item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    listcurves.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    listcurves.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }

                            }

                        }

                        if (item.IFCCIRCLEPROFILEDEF_1 != null)
                        {
                            // The third argument is now the axis location, which extrusions leave
                            // null. That is how the two solid types can be told apart from the
                            // arguments.
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, item.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, item.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, null, false, 0));
                        }

                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, null, null, 0, 0, item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false, 0));
                        }

                        if (listcurves.Count != 0)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, null, null, 0, 0, null, null, listcurves, null, false, 0));
                        }
                    }
                    catch
                    {
                    }



                }
                // Tapered revolutions have a start profile (_1) and an end profile (_5), each a
                // circle, a polyline or a composite outline. The nine if-blocks below cover all
                // nine start/end pairings. Only a profile that is fully resolved on both ends adds
                // a Volume.
                foreach (IFCREVOLVEDAREASOLIDTAPERED item in REVOLVEDAREASOLIDTAPERED)
                {
                    try
                    {
                        List<CurveCL> listcurves = new List<CurveCL>();
                        List<CurveCL> listcurves2 = new List<CurveCL>();
                        // listcurves collects the start outline and listcurves2 the end outline,
                        // built by the same segment rules as for single profiles.
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT curve in item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    listcurves.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    listcurves.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }

                            }
                        }
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT curve in item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    listcurves2.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    listcurves2.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }

                            }
                        }

                        // Both ends are circles: both centres and both radii are passed, and all
                        // point and curve slots are null.
                        if (item.IFCCIRCLEPROFILEDEF_1 != null && item.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, item.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, item.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, item.IFCCIRCLEPROFILEDEF_1.polomer_4, item.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, null, null, false, 0));
                        }

                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, null, null, 0, 0, item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false, 0));
                        }

                        if (listcurves.Count != 0 && listcurves2.Count != 0)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, null, null, 0, 0, null, null, listcurves, listcurves2, false, 0));
                        }

                        // A polyline start with a circle end: the start circle slots stay null and
                        // 0, and the end circle supplies the second centre and radius.
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && item.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, null, item.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, item.IFCCIRCLEPROFILEDEF_5.polomer_4, item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false, 0));
                        }
                        if (item.IFCCIRCLEPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, item.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, item.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false, 0));
                        }
                        // A polyline start with a composite end: the end outline goes into the
                        // second curve-list slot.
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && listcurves2.Count != 0)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, null, null, 0, 0, item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, listcurves2, false, 0));
                        }
                        if (listcurves.Count != 0 && item.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, null, null, 0, 0, null, item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), listcurves, null, false, 0));
                        }

                        if (item.IFCCIRCLEPROFILEDEF_1 != null && listcurves2.Count != 0)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, item.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, item.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, listcurves2, false, 0));
                        }
                        if (listcurves.Count != 0 && item.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, item.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.uhel_4, null, item.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, item.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, listcurves, null, false, 0));
                        }
                    }
                    catch
                    {
                    }
                }
                // Tapered extrusions pass null for both the axis point and the direction and use
                // the depth delka_4. Otherwise they cover the same nine start/end pairings as
                // tapered revolutions.
                foreach (IFCEXTRUDEDAREASOLIDTAPERED item in EXTRUDEDAREASOLIDTAPERED)
                {
                    try
                    {
                        List<CurveCL> listcurves = new List<CurveCL>();
                        List<CurveCL> listcurves2 = new List<CurveCL>();
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT curve in item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    listcurves.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    listcurves.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }

                            }
                        }
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT curve in item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    listcurves2.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    listcurves2.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }

                            }
                        }

                        if (item.IFCCIRCLEPROFILEDEF_1 != null && item.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, item.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, item.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, item.IFCCIRCLEPROFILEDEF_1.polomer_4, item.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, null, null, false, 0));
                        }

                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, null, null, 0, 0, item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false, 0));
                        }

                        if (listcurves.Count != 0 && listcurves2.Count != 0)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, null, null, 0, 0, null, null, listcurves, listcurves2, false, 0));
                        }

                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && item.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, null, item.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, item.IFCCIRCLEPROFILEDEF_5.polomer_4, item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false, 0));
                        }
                        if (item.IFCCIRCLEPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, item.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, item.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false, 0));
                        }
                        if (item.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && listcurves2.Count != 0)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, null, null, 0, 0, item.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, listcurves2, false, 0));
                        }
                        if (listcurves.Count != 0 && item.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, null, null, 0, 0, null, item.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), listcurves, null, false, 0));
                        }

                        if (item.IFCCIRCLEPROFILEDEF_1 != null && listcurves2.Count != 0)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, item.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, item.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, listcurves2, false, 0));
                        }
                        if (listcurves.Count != 0 && item.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(item.Kod, item.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, item.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, item.delka_4, null, item.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, item.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, listcurves, null, false, 0));
                        }
                    }
                    catch
                    {
                    }
                }

                // instances gathers every family instance placed or found during the import.
                List<FamilyInstance> instances = new List<FamilyInstance>();
                //Nalezení parametrů k odběrným místům
                bool placeFamily = false;
                // These are the locations of the first family's placed instances. Each later
                // family gets one new instance at each of these points.
                List<XYZ> placedPoints = new List<XYZ>();
                // All project-side transactions of the import run inside this group, and
                // Assimilate below merges them into a single undo step. Changes inside the
                // separate family document are not part of the group.
                using (TransactionGroup trans = new TransactionGroup(doc, "Lorberia create family"))
                {
                    trans.Start();
                    // Each terminal is handled in its own try block, so a failure skips only that
                    // terminal's family.
                    foreach (IFCFLOWTERMINAL terminal in IFCFLOWTERMINAL)
                    {
                        try
                        {
                            //nalezení společných parametrů k odběrným místům
                            List<IFCRELDEFINESBYPROPERTIES> terminalProp = IFCRELDEFINESBYPROPERTIES.Where(a => a.IFCFLOWTERMINAL_5ST.Contains(terminal.Kod)).ToList();

                            // The progress range counts one step per property relation, one per
                            // mapped item, plus two. For 3 relations and 2 mapped items the range
                            // is 7: one step after opening the template, two for geometry, three
                            // for properties and one after loading.
                            Progress(() => ProgressBarControl.OtevriProgessBar());
                            Progress(() => ProgressBarControl.NastavRozsah(terminalProp.Count + 2 + terminal.IFCPRODUCTDEFINITIONSHAPE_7.IFCSHAPEREPRESENTATION_3.IFCMAPPEDITEM_4.Count));
                            //načtu RFA soubor the rodiny
                            byte[] template;
                            // The template bytes are chosen from the running Revit version. Any
                            // version not listed falls back to the 2023 template.
                            switch (uiapp.Application.VersionNumber)//Revit verze
                            {
                                case "2021":
                                    template = Properties.Resources.familyGen2021;
                                    break;
                                case "2022":
                                    template = Properties.Resources.familyGen2022;
                                    break;
                                case "2023":
                                    template = Properties.Resources.familyGen2023;
                                    break;
                                case "2024":
                                    template = Properties.Resources.familyGen2024;
                                    break;
                                case "2025":
                                    template = Properties.Resources.familyGen2025;
                                    break;
                                case "2026":
                                    template = Properties.Resources.familyGen2026;
                                    break;
                                case "2027":
                                    template = Properties.Resources.familyGen2027;
                                    break;
                                default:
                                    template = Properties.Resources.familyGen2023;
                                    break;
                            }

                            string temp = "";
                            string familyName = "";
                            // The template is read from memory, so no template file has to be
                            // shipped next to the add-in.
                            using (Stream fs = new MemoryStream(template))
                            {
                                if (fs == null)
                                {
                                    return;
                                }

                                // The family name is the name of the equipment type whose relation
                                // lists this terminal. If no relation lists it, the chain throws
                                // and the terminal is skipped.
                                familyName = IFCRELDEFINESBYTYPE.FirstOrDefault(a => a.IFCFLOWTERMINAL_5ST.Contains(terminal.Kod)).IFCUNITARYEQUIPMENTTYPE_6.Name_8 + ".rfa";
                                // Characters not allowed in Windows file names become underscores;
                                // for example, "A<1>/B" becomes "A_1__B.rfa".
                                familyName = familyName.Replace("\\", "_").Replace("?", "_").Replace("<", "_").Replace(">", "_").Replace(":", "_").Replace("*", "_").Replace("|", "_").Replace("\"", "_").Replace("/", "_");
                                temp = System.IO.Path.GetTempPath() + familyName;
                                try
                                {
                                    // File.OpenWrite does not truncate an existing file, so the
                                    // old temp file is deleted first; otherwise bytes from a
                                    // longer earlier file could remain after the template.
                                    if (System.IO.File.Exists(temp))
                                    {
                                        try
                                        {
                                            System.IO.File.Delete(temp);
                                        }
                                        catch { }
                                    }
                                }
                                catch
                                {

                                }
                                try
                                {
                                    // The template bytes are copied to the temp path, which Revit
                                    // then opens as a family document.
                                    using (Stream tempFileWriter = System.IO.File.OpenWrite(temp))
                                    {
                                        fs.CopyTo(tempFileWriter);
                                    }
                                }
                                catch
                                {
                                    // Writing fails, for example, while a document with this title
                                    // holds the file open. That document is closed without saving,
                                    // and the copy is tried once more. The stream is still at
                                    // position 0 because the failed attempt never copied.
                                    try
                                    {
                                        // If no open document has this title, FirstOrDefault gives
                                        // null, the call throws, and the retry is skipped.
                                        uiapp.Application.Documents.OfType<Document>().FirstOrDefault(a => a.Title == familyName.Replace(".rfa", "")).Close(false);
                                        using (Stream tempFileWriter = System.IO.File.OpenWrite(temp))
                                        {
                                            fs.CopyTo(tempFileWriter);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            // doc2 is the editable family document. All geometry and parameters
                            // for this terminal go into it.
                            Document doc2 = app.OpenDocumentFile(temp);

                            // posuv is never reassigned in this method, so instances of later
                            // families land exactly on the recorded points.
                            XYZ posuv = new XYZ();
                            List<ElementId> elementIdsJoin = new List<ElementId>();
                            // This records every parameter added to the family with its value, so
                            // the values can be pushed to existing project instances after
                            // loading.
                            List<ParametrEdit> parametrEdits = new List<ParametrEdit>();

                            Progress(() => ProgressBarControl.AktualizujPrBar());
                            using (Transaction transaction = new Transaction(doc2, "Create Family"))
                            {
                                transaction.Start();
                                // One call per mapped item builds that item's geometry in doc2
                                // from the shared Volume list, the connector records and the
                                // polyline, circle and mapped-item lists.
                                foreach (IFCMAPPEDITEM map in terminal.IFCPRODUCTDEFINITIONSHAPE_7.IFCSHAPEREPRESENTATION_3.IFCMAPPEDITEM_4)
                                {
                                    CreateGeometryAndTransform(map, volumes, doc2, elementIdsJoin, konektors, IFCPOLYLINE, IFCCIRCLE, IFCMAPPEDITEM);
                                    Progress(() => ProgressBarControl.AktualizujPrBar());
                                }

                                try
                                {
                                    try
                                    {
                                        // The parameter named by LangCZ[9] is looked up in the
                                        // template and set to 0 when found.
                                        FamilyParameter serviceArea = doc2.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => a.Definition.Name == Language.LangCZ[9]);
                                        if (serviceArea != null)
                                        {
                                            doc2.FamilyManager.Set(serviceArea, 0);
                                        }
                                        // For Czech, nothing is renamed. For Russian and every
                                        // other language, a category style and three template
                                        // elements are renamed to localized text, and the
                                        // parameter above is renamed too.
                                        if (App.Lang != LanguageType.Czech)
                                        {
                                            if (App.Lang == LanguageType.Russian)
                                            {
                                                // These are fixed element ids inside the embedded
                                                // template. If a lookup returns null, the next
                                                // access throws, and the catch skips the remaining
                                                // renames while keeping the value already set.
                                                GraphicsStyle mark = doc2.GetElement(new ElementId(649206L)) as GraphicsStyle;
                                                Element styl = doc2.GetElement(mark.GraphicsStyleCategory.Id);
                                                styl.Name = "Символ";
                                                Element identity = doc2.GetElement(new ElementId(1275955L));
                                                identity.Name = Language.LangRU[9];
                                                Element structural = doc2.GetElement(new ElementId(1275958L));
                                                structural.Name = Language.LangRU[9];
                                                Element general = doc2.GetElement(new ElementId(1275957L));
                                                general.Name = Language.LangRU[9];
                                                if (serviceArea != null)
                                                {
                                                    doc2.FamilyManager.RenameParameter(serviceArea, Language.LangRU[9]);
                                                }
                                            }
                                            else
                                            {
                                                GraphicsStyle mark = doc2.GetElement(new ElementId(649206L)) as GraphicsStyle;
                                                Element styl = doc2.GetElement(mark.GraphicsStyleCategory.Id);
                                                styl.Name = "Symbol";
                                                Element identity = doc2.GetElement(new ElementId(Convert.ToInt64("1275955")));
                                                identity.Name = Language.LangEN[9];
                                                Element structural = doc2.GetElement(new ElementId(1275958L));
                                                structural.Name = Language.LangEN[9];
                                                Element general = doc2.GetElement(new ElementId(1275957L));
                                                general.Name = Language.LangEN[9];
                                                if (serviceArea != null)
                                                {
                                                    doc2.FamilyManager.RenameParameter(serviceArea, Language.LangEN[9]);
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    //přidání parametrů do rodiny
                                    foreach (IFCRELDEFINESBYPROPERTIES prop in terminalProp)
                                    {
                                        try
                                        {
                                            // All properties of one set go into the parameter
                                            // group derived from the set's group name.
                                            ForgeTypeId unity = GroupConverter(prop.IFCPROPERTYSET_6.GroupName_3);

                                            // Any exception inside this loop leaves the rest of
                                            // the set unprocessed, because the try/catch surrounds
                                            // the whole set.
                                            foreach (IFCPROPERTYSINGLEVALUE item in prop.IFCPROPERTYSET_6.IFCPROPERTYSINGLEVALUE_5)
                                            {
                                                // Square brackets become parentheses so the name
                                                // contains no characters that family parameter names
                                                // do not allow. The change is written back onto the
                                                // shared property object.
                                                item.ParameterName_1 = item.ParameterName_1.Replace('[', '(').Replace(']', ')');
                                                bool kontrola = true;
                                                // Known English, Czech and Russian names are written
                                                // into existing template parameters, selected by
                                                // comparing each parameter id's value from
                                                // ZenneDex.Methods.Parameters.IntegerValue. No new
                                                // parameter is added for them.
                                                if (item.ParameterName_1 == "Model" || item.ParameterName_1 == "Группа модели")
                                                {
                                                    doc2.FamilyManager.Set(doc2.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => ZenneDex.Methods.Parameters.IntegerValue(fpa.Id) == -1010109L), item.ParameterValueAsString_3);
                                                }
                                                else if (item.ParameterName_1 == "Manufacturer" || item.ParameterName_1 == "Výrobce" || item.ParameterName_1 == "Изготовитель")
                                                {
                                                    doc2.FamilyManager.Set(doc2.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => ZenneDex.Methods.Parameters.IntegerValue(fpa.Id) == -1010108L), item.ParameterValueAsString_3);
                                                }
                                                else if (item.ParameterName_1 == "URL")
                                                {
                                                    doc2.FamilyManager.Set(doc2.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => ZenneDex.Methods.Parameters.IntegerValue(fpa.Id) == -1010104L), item.ParameterValueAsString_3);
                                                }
                                                else if (item.ParameterName_1 == "Description" || item.ParameterName_1 == "Popis" || item.ParameterName_1 == "Описание")
                                                {
                                                    doc2.FamilyManager.Set(doc2.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => ZenneDex.Methods.Parameters.IntegerValue(fpa.Id) == -1010103L), item.ParameterValueAsString_3);
                                                }
                                                else if (item.ParameterName_1 == "Type Comments" || item.ParameterName_1 == "Komentáře k typům" || item.ParameterName_1 == "Комментарии к типоразмеру")
                                                {
                                                    doc2.FamilyManager.Set(doc2.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => ZenneDex.Methods.Parameters.IntegerValue(fpa.Id) == -1010105L), item.ParameterValueAsString_3);
                                                }
                                                else
                                                {

                                                    // For any other name, only the first template
                                                    // parameter with the same name is considered.
                                                    foreach (FamilyParameter fp in doc2.FamilyManager.Parameters)
                                                    {
                                                        if (fp.Definition.Name == item.ParameterName_1)
                                                        {
                                                            long fpId = ZenneDex.Methods.Parameters.IntegerValue(fp.Id);
                                                            // If that parameter has one of these six ids, the
                                                            // value is written into it and creation is skipped.
                                                            // This is the only route for the sixth id, which
                                                            // none of the named branches above use.
                                                            if (fpId == -1010104L || fpId == -1010109L || fpId == -1010103L || fpId == -1010108L || fpId == -1001405L || fpId == -1010105L)
                                                            {
                                                                doc2.FamilyManager.Set(fp, item.ParameterValueAsString_3);
                                                                kontrola = false;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                // A same-named parameter with any other id gets
                                                                // "_02" appended to the new name, so the name no
                                                                // longer clashes with the existing parameter when it
                                                                // is added.
                                                                item.ParameterName_1 = item.ParameterName_1 + "_02";
                                                                break;
                                                            }
                                                        }

                                                    }
                                                    if (kontrola)
                                                    {
                                                        // The first value slot that is set decides the
                                                        // parameter type. Text wins, and the numeric slots
                                                        // count as set only when they are above -10000000,
                                                        // so the order of these branches matters. For
                                                        // example, a property with only a flow value skips
                                                        // the first five numeric slots and becomes an
                                                        // AirFlow parameter.
                                                        if (item.ParameterValueAsString_3 != null)
                                                        {
                                                            // New parameters are instance parameters. Each is
                                                            // added, filled and recorded for the later sync in
                                                            // the same step.
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.String.Text, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsString_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaS = item.ParameterValueAsString_3 });
                                                        }
                                                        else if (item.ParameterValueAsArea_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.Area, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsArea_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsArea_3 });
                                                        }
                                                        else if (item.ParameterValueAsVolume_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.Volume, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsVolume_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsVolume_3 });
                                                        }
                                                        else if (item.ParameterValueAsDouble_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.Number, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsDouble_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsDouble_3 });
                                                        }
                                                        else if (item.ParameterValueAsNoise_3 > -10000000)
                                                        {
                                                            // Noise values are stored as plain numbers, without
                                                            // a unit-bearing spec.
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.Number, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsNoise_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsNoise_3 });
                                                        }
                                                        else if (item.ParameterValueAsVOLUMETRICFLOWRATEMEASURE_3 > -10000000)
                                                        {
                                                            // Flow values use the AirFlow spec, so Revit handles
                                                            // them as air-flow quantities.
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.AirFlow, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsVOLUMETRICFLOWRATEMEASURE_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsVOLUMETRICFLOWRATEMEASURE_3 });
                                                        }
                                                        else if (item.ParameterValueAsLength_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.Length, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsLength_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsLength_3 });
                                                        }
                                                        else if (item.ParameterValueAsInteger_3 > -10000000)
                                                        {
                                                            // Integer values are recorded in the double field
                                                            // HodnotaD. The later sync only rewrites double and
                                                            // string parameters.
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.Int.Integer, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsInteger_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsInteger_3 });
                                                        }
                                                        else if (item.ParameterValueAsMass_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.Mass, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsMass_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsMass_3 });
                                                        }
                                                        else if (item.ParameterValueAsPressure_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.HvacPressure, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsPressure_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsPressure_3 });
                                                        }
                                                        else if (item.ParameterValueAsPower_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.ElectricalPower, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsPower_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsPower_3 });
                                                        }
                                                        else if (item.ParameterValueAsVoltage_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.ElectricalPotential, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsVoltage_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsVoltage_3 });
                                                        }
                                                        else if (item.ParameterValueAsElectricCurrent_3 > -10000000)
                                                        {
                                                            FamilyParameter newParameter = doc2.FamilyManager.AddParameter(item.ParameterName_1, unity, SpecTypeId.Current, true);
                                                            doc2.FamilyManager.Set(newParameter, item.ParameterValueAsElectricCurrent_3);
                                                            parametrEdits.Add(new ParametrEdit() { Jmeno = item.ParameterName_1, HodnotaD = item.ParameterValueAsElectricCurrent_3 });
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        // Each processed property relation advances the progress
                                        // bar by one step, even when it failed.
                                        Progress(() => ProgressBarControl.AktualizujPrBar());
                                    }
                                    // The author from the file header becomes a type parameter
                                    // named by Import2.LorberiaFileName. An empty author adds
                                    // nothing.
                                    if (!string.IsNullOrEmpty(autor))
                                    {
                                        FamilyParameter newParameterautor = doc2.FamilyManager.AddParameter(Import2.LorberiaFileName, GroupTypeId.IdentityData, SpecTypeId.String.Text, false);
                                        doc2.FamilyManager.Set(newParameterautor, autor);
                                    }
                                    if (!string.IsNullOrEmpty(datum))
                                    {
                                        // The fourth header field becomes a type parameter named
                                        // by Import2.LorberiaCode, in the same group as the
                                        // author.
                                        FamilyParameter newParameterdate = doc2.FamilyManager.AddParameter(Import2.LorberiaCode, GroupTypeId.IdentityData, SpecTypeId.String.Text, false);
                                        doc2.FamilyManager.Set(newParameterdate, datum);
                                    }
                                }
                                catch
                                {
                                }
                                try
                                {
                                    // The current type takes the sanitized file name, ".rfa"
                                    // included. A failure keeps the template's type name.
                                    doc2.FamilyManager.RenameCurrentType(familyName);
                                }
                                catch
                                {

                                }

                                // The geometry and parameters are committed together. Saving and
                                // loading below need this committed state of doc2.
                                transaction.Commit();
                            }


                            // In save mode the family is written where the user chooses, and
                            // nothing is loaded into the project.
                            if (saveFamily)
                            {
                                System.Windows.Forms.SaveFileDialog sb = new System.Windows.Forms.SaveFileDialog();
                                sb.Filter = "Revit family (*.rfa)|*.rfa";
                                // Cancelling the dialog closes the family without saving and ends
                                // the whole import, so later terminals get no family.
                                if (!(sb.ShowDialog() == System.Windows.Forms.DialogResult.OK))
                                {
                                    doc2.Close(false);
                                    Progress(() => ProgressBarControl.ZavriProgessBar());
                                    return;
                                }
                                SaveAsOptions opt = new SaveAsOptions();
                                // Overwriting lets the user pick an existing .rfa file without the
                                // save failing.
                                opt.OverwriteExistingFile = true;

                                doc2.SaveAs(sb.FileName, opt);
                                // The saved family is closed, and the temp copy it came from is
                                // removed; a delete failure leaves the copy behind.
                                doc2.Close(false);
                                try { System.IO.File.Delete(temp); } catch { }
                            }
                            else
                            {
                                // The family is loaded into the project using FamilyOption.
                                Family f = doc2.LoadFamily(doc, new FamilyOption());
                                // placeFamily becomes true only when the project has no instance of
                                // the loaded family. Once set, it stays true for later terminals
                                // in this import.
                                if (new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().FirstOrDefault(a => a.Symbol.FamilyName == f.Name) == null)
                                {

                                    placeFamily = true;
                                }

                                // The family document is closed before the project transaction
                                // starts.
                                doc2.Close(false);
                                FamilySymbol family;
                                // Instances that already exist in the project receive the values
                                // of the newly added parameters, so reloading a changed file
                                // updates them.
                                using (Transaction t = new Transaction(doc, "Load family"))
                                {
                                    t.Start();
                                    foreach (FamilyInstance ins in new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(a => a.Symbol.FamilyName == f.Name))
                                    {
                                        foreach (ParametrEdit param in parametrEdits)
                                        {
                                            // Source_adu_file is never overwritten on existing
                                            // instances.
                                            if (ins.LookupParameter(param.Jmeno) != null && param.Jmeno != "Source_adu_file")
                                            {
                                                // Text values are written only when they differ, so
                                                // unchanged parameters are not touched.
                                                if (ins.LookupParameter(param.Jmeno).StorageType == StorageType.String && param.HodnotaS != null)
                                                {
                                                    if (ins.LookupParameter(param.Jmeno).AsString() != param.HodnotaS)
                                                    {
                                                        ins.LookupParameter(param.Jmeno).Set(param.HodnotaS);
                                                    }
                                                }
                                                else if (ins.LookupParameter(param.Jmeno).StorageType == StorageType.Double)
                                                {
                                                    // Double values are compared exactly and written
                                                    // only when they differ. Integer values recorded as
                                                    // doubles go through this branch only if the
                                                    // instance parameter is stored as a double.
                                                    if (ins.LookupParameter(param.Jmeno).AsDouble() != param.HodnotaD)
                                                    {
                                                        ins.LookupParameter(param.Jmeno).Set(param.HodnotaD);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    t.Commit();
                                }
                                // The first symbol of the loaded family is used for activation and
                                // placement.
                                family = doc.GetElement(f.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
                                // The temp copy is removed after loading. A delete failure is
                                // ignored and the file stays behind.
                                if (System.IO.File.Exists(temp))
                                {
                                    try
                                    {
                                        System.IO.File.Delete(temp);
                                    }
                                    catch
                                    {

                                    }
                                }

                                // The numbered backup copy next to the temp file is removed too,
                                // if one exists.
                                if (System.IO.File.Exists(temp.Replace(".rfa", ".0001.rfa")))
                                {
                                    try
                                    {
                                        System.IO.File.Delete(temp.Replace(".rfa", ".0001.rfa"));
                                    }
                                    catch
                                    {

                                    }
                                }
                                // This is the last progress step for the terminal, after which the
                                // bar is closed. The next terminal opens a new one.
                                Progress(() => ProgressBarControl.AktualizujPrBar());
                                Progress(() => ProgressBarControl.ZavriProgessBar());
                                // Placement happens only when at least one family in this run had
                                // no instances in the project.
                                if (placeFamily)
                                {
                                    // The first placed family is placed interactively by the user,
                                    // and every later one is copied to the same points.
                                    if (první)
                                    {
                                        try
                                        {
                                            // A symbol must be active before it can be placed.
                                            // Activation needs its own transaction in the project.
                                            if (!family.IsActive)
                                            {
                                                using (Transaction t = new Transaction(doc, "Load Family"))
                                                {
                                                    t.Start();
                                                    family.Activate();
                                                    t.Commit();
                                                }
                                            }
                                            try
                                            {
                                                // Interactive placement is offered only if no family
                                                // name from the file already had instances in the
                                                // project.
                                                if (!familyLoad.Contains(false))
                                                {
                                                    // The user places instances until cancelling. The
                                                    // Revit API signals the cancel with an exception,
                                                    // which the empty catch absorbs so the placed
                                                    // instances can still be collected.
                                                    uidoc.PromptForFamilyInstancePlacement(family);
                                                }
                                            }
                                            catch
                                            {

                                            }

                                            // All instances of the family are collected, together
                                            // with their insertion points. A non-point-based
                                            // instance makes the point lookup throw, and první then
                                            // stays true.
                                            List<FamilyInstance> familyInstances = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(a => a.Symbol.FamilyName == f.Name).ToList();
                                            instances.AddRange(familyInstances);
                                            placedPoints.AddRange(familyInstances.Select(a => (a.Location as LocationPoint).Point));
                                            // Setting první to false switches every following
                                            // family to automatic placement at the recorded
                                            // points.
                                            první = false;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        // Later families are activated and placed inside one
                                        // transaction. A failure stops the remaining placements,
                                        // but the transaction still commits what was already
                                        // created.
                                        using (Transaction t = new Transaction(doc, "Load Family"))
                                        {
                                            t.Start();
                                            try
                                            {
                                                if (!family.IsActive)
                                                {
                                                    family.Activate();
                                                }
                                                foreach (XYZ placedPoint in placedPoints)
                                                {
                                                    if (!familyLoad.Contains(false))
                                                    {
                                                        // A new non-structural instance is created at each
                                                        // recorded point, offset by posuv.
                                                        FamilyInstance instance = doc.Create.NewFamilyInstance(placedPoint + posuv, family, StructuralType.NonStructural);
                                                        instances.Add(instance);
                                                    }

                                                }
                                            }
                                            catch
                                            {

                                            }
                                            t.Commit();
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Assimilate merges the project transactions of all terminals into one
                    // undoable step.
                    trans.Assimilate();
                    Progress(() => ProgressBarControl.ZavriProgessBar());
                }
            }
            catch
            {

                // Any failure outside the per-item catches, such as a missing FILE_NAME header,
                // ends the import without a message.
                return;
            }
        }

        /// <summary>
        /// Runs one step of the WPF progress window. The step is a separate method, so a host
        /// without WPF fails only inside it, and the import goes on without the window.
        /// </summary>
        private static void Progress(Action step)
        {
            try
            {
                step();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the WPF warning box and tells whether the user answered Yes (or OK). The box is
        /// kept in its own method, so a host without WPF fails only at this call, which the
        /// caller's catch turns into the end of the import.
        /// </summary>
        private static bool ShowWarning(string message, string titulek, bool yesNo)
        {
            return MessageBox.Show(
                message,
                titulek,
                yesNo ? MessageBoxButton.YesNo : MessageBoxButton.OK,
                MessageBoxImage.Warning,
                yesNo ? MessageBoxResult.Yes : MessageBoxResult.OK,
                MessageBoxOptions.DefaultDesktopOnly) == (yesNo ? MessageBoxResult.Yes : MessageBoxResult.OK);
        }
    }
}
