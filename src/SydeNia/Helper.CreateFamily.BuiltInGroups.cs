using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenneDex.Methods;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using Parameter = Autodesk.Revit.DB.Parameter;

namespace SydeNia
{
    internal static partial class Helper
    {
        /// <summary>
        /// Turns one IFC text file into Revit families. path is the file that is read. uiapp
        /// supplies the open documents and the Revit version number, uidoc is used only for the
        /// placement prompt, doc is the project that receives loaded families, and app opens the
        /// temporary family file. When saveFamily is true, each family is saved through a file
        /// dialog instead of being loaded. The method returns nothing, and the outer catch ends it
        /// silently on any exception that escapes the inner handlers.
        /// </summary>
        public static void CreateFamily(string path, UIApplication uiapp, UIDocument uidoc, Document doc, Application app, bool saveFamily = false)
        {
            // Becomes true once a family loaded into doc had no placed instance beforehand. It is
            // declared outside the terminal loop and never reset, so after the first such load
            // every later terminal also takes the placement branch.
            bool loaded = false;
            // The scale defaults to 1 before any parsing; the unit pass below may lower it to
            // 0.001.
            CustomIndex.Jednotky = 1;

            try
            {
                // The whole file is kept as one string. Both parsing passes split this same text
                // on Environment.NewLine, so the file's line breaks must match that sequence for
                // entities to land on separate lines.
                string txt = File.ReadAllText(path, System.Text.Encoding.Default);

                // The header is the text from the first FILE_NAME up to the next semicolon. If
                // FILE_NAME is missing, headerIndex is -1 and the Substring call throws, so the
                // outer catch ends the method before anything is created.
                int headerIndex = txt.IndexOf("FILE_NAME");
                int headerEndIndex = txt.IndexOf(";", headerIndex + 1);
                // The substring starts at FILE_NAME and stops just before the semicolon, so the
                // header keeps the entity name and its opening parenthesis.
                string header = txt.Substring(headerIndex, headerEndIndex - headerIndex);
                // Removing line breaks lets a header written over several lines be split on commas
                // as a single string.
                header = header.Replace(Environment.NewLine, "");
                // Takes the third comma-separated field and strips spaces, parentheses and single
                // quotes from both ends, then collapses doubled backslashes into single ones. For
                // example, ( 'a' ) ends up as a. When the result is not empty it is stored later
                // in a text type parameter of each family.
                string productPath = header.Split(',')[2].Trim().Trim('(').Trim(')').Trim().Trim('\'').Replace("\\\\", "\\");
                // Takes the fourth field with the same trimming but without the backslash step. A
                // header with fewer than three commas makes one of these indexers throw, and the
                // outer catch ends the method.
                string productKod = header.Split(',')[3].Trim().Trim('(').Trim(')').Trim().Trim('\'');

                /* potrubní díly s tvarem obdélník a kruh */
                List<Volume> volumes = new List<Volume>();
                /* objekty množněoúhelník */
                List<IFCARBITRARYCLOSEDPROFILEDEF> polylines = new List<IFCARBITRARYCLOSEDPROFILEDEF>();
                /* objekty složená křivka */
                List<IFCCOMPOSITECURVE> compositeCurves = new List<IFCCOMPOSITECURVE>();
                /* prvek složené křivky */
                List<IFCCOMPOSITECURVESEGMENT> compositeCurveSegments = new List<IFCCOMPOSITECURVESEGMENT>();
                /* prvek výřezem křivky */
                List<IFCTRIMMEDCURVE> trimmedCurves = new List<IFCTRIMMEDCURVE>();
                /* objekty kruhové křivky */
                List<IFCCIRCLE> circles = new List<IFCCIRCLE>();
                /* bod v prostoru - souřadnice xyz */
                List<IFCCARTESIANPOINT> points = new List<IFCCARTESIANPOINT>();
                /* těleso množněoúhelník */
                List<IFCPOLYLINE> polylinesIfc = new List<IFCPOLYLINE>();
                /* orientace bodu v prostoru - vektor */
                List<IFCDIRECTION> directions = new List<IFCDIRECTION>();
                /* orientace v prostoru - souřadnice xyz */
                List<IFCAXIS2PLACEMENT3D> placement3Ds = new List<IFCAXIS2PLACEMENT3D>();
                /* objekty kruhový profil 2D */
                List<IFCCIRCLEPROFILEDEF> circleProfileDefs = new List<IFCCIRCLEPROFILEDEF>();
                /* osa */
                List<IFCAXIS1PLACEMENT> axis1Placements = new List<IFCAXIS1PLACEMENT>();
                /* objekty konektory */
                List<KONEKTOR> konectorList = new List<KONEKTOR>();
                /* 2D orientace kruhové plochy */
                List<IFCAXIS2PLACEMENT2D> placement2Ds = new List<IFCAXIS2PLACEMENT2D>();
                // Each list from here to the end of the declarations collects one entity type in
                // the second pass. Every object keeps its own Kod and holds its references as
                // strings in fields ending in ST, until the linking loops below turn them into
                // object references.
                List<IFCEXTRUDEDAREASOLID> extrudedAreaSolids = new List<IFCEXTRUDEDAREASOLID>();
                List<IFCREVOLVEDAREASOLID> revolvedAreaSolids = new List<IFCREVOLVEDAREASOLID>();
                List<IFCREVOLVEDAREASOLIDTAPERED> revolvedAreaSolidTapers = new List<IFCREVOLVEDAREASOLIDTAPERED>();
                List<IFCEXTRUDEDAREASOLIDTAPERED> extrudedAreaSolidTapers = new List<IFCEXTRUDEDAREASOLIDTAPERED>();
                // Holds terminals and also lines of energy conversion devices, which the second
                // pass parses with the same class; every entry here later becomes its own family.
                List<IFCFLOWTERMINAL> ifcflowTerminals = new List<IFCFLOWTERMINAL>();
                /*2 tvar*/
                List<IFCPRODUCTDEFINITIONSHAPE> ifcproductDefinitionShapes = new List<IFCPRODUCTDEFINITIONSHAPE>();
                /*3 reprezentace tvaru*/
                List<IFCSHAPEREPRESENTATION> ifcshapeRepresentations = new List<IFCSHAPEREPRESENTATION>();
                // Mapped items place a representation map through a transformation operator; a
                // terminal's geometry is built once for each of its mapped items.
                List<IFCMAPPEDITEM> ifcmappedItems = new List<IFCMAPPEDITEM>();
                /*5 reprezentace mapování*/
                List<IFCREPRESENTATIONMAP> ifcrepresentationMaps = new List<IFCREPRESENTATIONMAP>();
                // Air terminal types are parsed and linked to their representation maps.
                List<IFCAIRTERMINALTYPE> ifcairTerminalTypes = new List<IFCAIRTERMINALTYPE>();
                /*7 přiřaditelná vlastnost jednotlivých*/
                List<IFCPROPERTYSINGLEVALUE> ifcpropertySingleValues = new List<IFCPROPERTYSINGLEVALUE>();
                /*8 sada parametrů*/
                List<IFCPROPERTYSET> ifcpropertySets = new List<IFCPROPERTYSET>();
                /*9 relDefineProperties*/
                List<IFCRELDEFINESBYPROPERTIES> ifcreldefinesbypropertieses = new List<IFCRELDEFINESBYPROPERTIES>();
                // These two lists are filled in the first pass, cleared, and filled again in the
                // second pass.
                List<IFCSIUNIT> siUNITs = new List<IFCSIUNIT>();
                List<IFCUNITASSIGNMENT> unitassignments = new List<IFCUNITASSIGNMENT>();
                // Transformation operators referenced by mapped items, each linked below to one
                // point and three axis directions.
                List<IFCCARTESIANTRANSFORMATIONOPERATOR3D> cartesianTransformationOperatorD3s = new List<IFCCARTESIANTRANSFORMATIONOPERATOR3D>();
                // Type relations tie terminals to a unitary equipment type, whose name becomes the
                // family and file name.
                List<IFCRELDEFINESBYTYPE> ifcreldefinesbytypes = new List<IFCRELDEFINESBYTYPE>();
                List<IFCUNITARYEQUIPMENTTYPE> ifcunitaryEquipmentTypes = new List<IFCUNITARYEQUIPMENTTYPE>();
                List<IFCSTYLEDITEM> ifcstyledItems = new List<IFCSTYLEDITEM>();
                List<IFCPRESENTATIONSTYLEASSIGNMENT> ifcpresentationStyleAssignments = new List<IFCPRESENTATIONSTYLEASSIGNMENT>();
                List<IFCSURFACESTYLE> ifcsurfaceStyles = new List<IFCSURFACESTYLE>();
                List<IFCSURFACESTYLERENDERING> ifcsurfaceStyleRenderings = new List<IFCSURFACESTYLERENDERING>();
                List<IFCCOLOURRGB> ifccolourRGBs = new List<IFCCOLOURRGB>();

                // The first pass reads only unit lines, so the scale in CustomIndex.Jednotky is
                // settled before any geometry entity is constructed in the second pass.
                foreach (var line in txt.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    if (line.Contains("IFCUNITASSIGNMENT"))
                    {
                        // A line whose parse throws is skipped, and the pass continues with the
                        // next line.
                        try { unitassignments.Add(new IFCUNITASSIGNMENT(line)); } catch { continue; }
                    }

                    else if (line.Contains("IFCSIUNIT"))
                    {
                        try { siUNITs.Add(new IFCSIUNIT(line)); } catch { }
                    }
                }

                CustomIndex.Jednotky = 1;
                if (unitassignments.Count > 0)
                {
                    foreach (var unitassignment in unitassignments)
                    {
                        // Links the SI units whose Kod appears in the assignment's reference
                        // field; units that nothing refers to are left out.
                        unitassignment.IFCSIUNIT_1 = siUNITs.Where(a => unitassignment.IFCSIUNIT_1ST.Contains(a.Kod)).ToList();
                    }
                    // Only the first unit assignment is looked at, and the first metre-based
                    // length unit in it decides. For example, .LENGTHUNIT. with .MILLI. and
                    // .METRE. sets 0.001, while .LENGTHUNIT. with $ or .CENTI. and .METRE. sets 1.
                    // With no assignment or no such unit, the value stays 1.
                    foreach (var siunit in unitassignments.FirstOrDefault().IFCSIUNIT_1)
                    {
                        if (siunit.X2 == ".LENGTHUNIT." && siunit.X3 == ".MILLI." && siunit.X4 == ".METRE.") { CustomIndex.Jednotky = 0.001; break; }
                        if (siunit.X2 == ".LENGTHUNIT." && siunit.X3 != ".MILLI." && siunit.X4 == ".METRE.") { CustomIndex.Jednotky = 1; break; }
                    }
                }

                // The first-pass results are thrown away because the second pass parses unit lines
                // again; without this the lists would hold every unit twice.
                unitassignments = new List<IFCUNITASSIGNMENT>();
                siUNITs = new List<IFCSIUNIT>();

                // Each line goes to the first branch whose entity name it contains, so the order
                // of tests matters. Where one name is a prefix of another, the longer name is
                // either tested first or excluded explicitly. A line that contains no tested name
                // and no connector marker is ignored.
                foreach (var line in txt.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    if (line.Contains("IFCARBITRARYCLOSEDPROFILEDEF"))
                    {
                        // Every branch follows this pattern: the constructor parses the line, and
                        // any exception drops only that line.
                        try { polylines.Add(new IFCARBITRARYCLOSEDPROFILEDEF(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCCOMPOSITECURVESEGMENT"))
                    {
                        // Segment lines are tested before composite curve lines, because every
                        // segment line also contains the shorter name.
                        try { compositeCurveSegments.Add(new IFCCOMPOSITECURVESEGMENT(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCCARTESIANTRANSFORMATIONOPERATOR3D"))
                    {
                        // Transformation operator lines are caught early, before the direction and
                        // point branches further down.
                        try { cartesianTransformationOperatorD3s.Add(new IFCCARTESIANTRANSFORMATIONOPERATOR3D(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCSIUNIT"))
                    {
                        try { siUNITs.Add(new IFCSIUNIT(line)); } catch { continue; }
                    }

                    else if (line.Contains("IFCUNITASSIGNMENT"))
                    {
                        try { unitassignments.Add(new IFCUNITASSIGNMENT(line)); } catch { continue; }
                    }

                    else if (line.Contains("IFCCOMPOSITECURVE") && !line.Contains("IFCCOMPOSITECURVESEGMENT"))
                    {
                        // The explicit exclusion repeats what the earlier segment branch already
                        // guarantees.
                        try { compositeCurves.Add(new IFCCOMPOSITECURVE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCTRIMMEDCURVE"))
                    {
                        try { trimmedCurves.Add(new IFCTRIMMEDCURVE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCCIRCLE") && !line.Contains("IFCCIRCLEPROFILEDEF"))
                    {
                        // Circle profile definitions also contain IFCCIRCLE, so they are excluded
                        // here and picked up by their own branch further down.
                        try { circles.Add(new IFCCIRCLE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCAXIS2PLACEMENT2D"))
                    {
                        // 2D placements are tested before the 3D placement branch; the two names
                        // differ only in their suffix.
                        try { placement2Ds.Add(new IFCAXIS2PLACEMENT2D(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCUNITARYEQUIPMENTTYPE"))
                    {
                        try { ifcunitaryEquipmentTypes.Add(new IFCUNITARYEQUIPMENTTYPE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCCIRCLEPROFILEDEF"))
                    {
                        // Reached only by circle profile lines, which the circle branch above
                        // excluded.
                        try { circleProfileDefs.Add(new IFCCIRCLEPROFILEDEF(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCCARTESIANPOINT"))
                    {
                        try { points.Add(new IFCCARTESIANPOINT(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCPOLYLINE"))
                    {
                        try { polylinesIfc.Add(new IFCPOLYLINE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCDIRECTION"))
                    {
                        try { directions.Add(new IFCDIRECTION(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCCOLOURRGB"))
                    {
                        // Colour lines feed the surface style chain that supplies the visibility
                        // of styled extrusions.
                        try { ifccolourRGBs.Add(new IFCCOLOURRGB(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCSURFACESTYLERENDERING"))
                    {
                        // Rendering lines are tested before surface style lines, because
                        // IFCSURFACESTYLE is a prefix of IFCSURFACESTYLERENDERING.
                        try { ifcsurfaceStyleRenderings.Add(new IFCSURFACESTYLERENDERING(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCSURFACESTYLE"))
                    {
                        try { ifcsurfaceStyles.Add(new IFCSURFACESTYLE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCPRESENTATIONSTYLEASSIGNMENT"))
                    {
                        try { ifcpresentationStyleAssignments.Add(new IFCPRESENTATIONSTYLEASSIGNMENT(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCSTYLEDITEM"))
                    {
                        try { ifcstyledItems.Add(new IFCSTYLEDITEM(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCAXIS2PLACEMENT3D"))
                    {
                        try { placement3Ds.Add(new IFCAXIS2PLACEMENT3D(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCAXIS1PLACEMENT"))
                    {
                        try { axis1Placements.Add(new IFCAXIS1PLACEMENT(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCEXTRUDEDAREASOLID") && !line.Contains("IFCEXTRUDEDAREASOLIDTAPERED"))
                    {
                        // Tapered extrusions contain this name too, so they are excluded here and
                        // handled by the tapered branch.
                        try { extrudedAreaSolids.Add(new IFCEXTRUDEDAREASOLID(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCREVOLVEDAREASOLID") && !line.Contains("IFCREVOLVEDAREASOLIDTAPERED"))
                    {
                        // Tapered revolutions are excluded in the same way and handled by the
                        // tapered revolution branch.
                        try { revolvedAreaSolids.Add(new IFCREVOLVEDAREASOLID(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCREVOLVEDAREASOLIDTAPERED"))
                    {
                        try { revolvedAreaSolidTapers.Add(new IFCREVOLVEDAREASOLIDTAPERED(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCEXTRUDEDAREASOLIDTAPERED"))
                    {
                        try { extrudedAreaSolidTapers.Add(new IFCEXTRUDEDAREASOLIDTAPERED(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCFLOWTERMINAL") || line.Contains("IFCENERGYCONVERSIONDEVICE"))
                    {
                        // Energy conversion devices are stored as terminals, so they get families,
                        // geometry and properties exactly like flow terminals.
                        try { ifcflowTerminals.Add(new IFCFLOWTERMINAL(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCRELDEFINESBYTYPE"))
                    {
                        try { ifcreldefinesbytypes.Add(new IFCRELDEFINESBYTYPE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCPRODUCTDEFINITIONSHAPE"))
                    {
                        try { ifcproductDefinitionShapes.Add(new IFCPRODUCTDEFINITIONSHAPE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCSHAPEREPRESENTATION"))
                    {
                        try { ifcshapeRepresentations.Add(new IFCSHAPEREPRESENTATION(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCMAPPEDITEM"))
                    {
                        try { ifcmappedItems.Add(new IFCMAPPEDITEM(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCREPRESENTATIONMAP"))
                    {
                        try { ifcrepresentationMaps.Add(new IFCREPRESENTATIONMAP(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCAIRTERMINALTYPE"))
                    {
                        try { ifcairTerminalTypes.Add(new IFCAIRTERMINALTYPE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCPROPERTYSINGLEVALUE"))
                    {
                        // Single values are tested before property sets; the set branch comes
                        // next.
                        try { ifcpropertySingleValues.Add(new IFCPROPERTYSINGLEVALUE(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCPROPERTYSET"))
                    {
                        try { ifcpropertySets.Add(new IFCPROPERTYSET(line)); } catch { continue; }
                    }
                    else if (line.Contains("IFCRELDEFINESBYPROPERTIES"))
                    {
                        // Property relations tie a property set to the terminals listed in their
                        // reference field.
                        try { ifcreldefinesbypropertieses.Add(new IFCRELDEFINESBYPROPERTIES(line)); } catch { continue; }
                    }
                    else if (line.Contains("/*||("))
                    {
                        // Lines with this marker become connector objects, but only when no entity
                        // name earlier in the chain matched them.
                        try { konectorList.Add(new KONEKTOR(line)); } catch { }
                    }
                }

                // From here on, reference strings are resolved into objects. Each loop only
                // assigns references, and the chains are walked only after every loop has run, so
                // the order of these loops does not matter. FirstOrDefault leaves a reference null
                // when no Kod matches and takes the first object when a Kod occurs twice.
                foreach (var item in circleProfileDefs)
                {
                    // A circle profile's placement gives its centre, which is later passed into
                    // each Volume built from that profile.
                    item.IFCAXIS2PLACEMENT2D_3 = placement2Ds.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT2D_3ST);
                }
                foreach (var unitassignment in unitassignments)
                {
                    unitassignment.IFCSIUNIT_1 = siUNITs.Where(a => unitassignment.IFCSIUNIT_1ST.Contains(a.Kod)).ToList();
                }
                foreach (var placement2D in placement2Ds)
                {
                    // A 2D placement is resolved to its location point and its direction.
                    placement2D.IFCCARTESIANPOINT_1 = points.FirstOrDefault(a => a.Kod == placement2D.IFCCARTESIANPOINT_1ST);
                    placement2D.IFCDIRECTION_2 = directions.FirstOrDefault(a => a.Kod == placement2D.IFCDIRECTION_2ST);
                }
                foreach (var placementD3 in cartesianTransformationOperatorD3s)
                {
                    // An operator is resolved to its origin point and its X, Y and Z axis
                    // directions; any of them stays null when the file omits it.
                    placementD3.IFCCARTESIANPOINT_3 = points.FirstOrDefault(a => a.Kod == placementD3.IFCCARTESIANPOINT_3ST);
                    placementD3.IFCDIRECTION_X = directions.FirstOrDefault(a => a.Kod == placementD3.IFCDIRECTION_XST);
                    placementD3.IFCDIRECTION_Y = directions.FirstOrDefault(a => a.Kod == placementD3.IFCDIRECTION_YST);
                    placementD3.IFCDIRECTION_Z = directions.FirstOrDefault(a => a.Kod == placementD3.IFCDIRECTION_ZST);
                }
                foreach (var placement3D in placement3Ds)
                {
                    // In IFC attribute order, a 3D placement holds its location, then its axis,
                    // then its reference direction.
                    placement3D.IFCCARTESIANPOINT_1 = points.FirstOrDefault(a => a.Kod == placement3D.IFCCARTESIANPOINT_1ST);
                    placement3D.IFCDIRECTION_2 = directions.FirstOrDefault(a => a.Kod == placement3D.IFCDIRECTION_2ST);
                    placement3D.IFCDIRECTION_3 = directions.FirstOrDefault(a => a.Kod == placement3D.IFCDIRECTION_3ST);
                }
                foreach (var axis1Placement in axis1Placements)
                {
                    axis1Placement.IFCCARTESIANPOINT_1 = points.FirstOrDefault(a => a.Kod == axis1Placement.IFCCARTESIANPOINT_1ST);
                    axis1Placement.IFCDIRECTION_2 = directions.FirstOrDefault(a => a.Kod == axis1Placement.IFCDIRECTION_2ST);
                }
                foreach (var extruded in extrudedAreaSolids)
                {
                    // Both profile lookups run, and usually only one of them matches; the Volume
                    // loops branch on whichever one is not null.
                    extruded.IFCCIRCLEPROFILEDEF_1 = circleProfileDefs.FirstOrDefault(a => a.Kod == extruded.IFCCIRCLEPROFILEDEF_1ST);
                    extruded.IFCARBITRARYCLOSEDPROFILEDEF_1 = polylines.FirstOrDefault(a => a.Kod == extruded.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    extruded.IFCAXIS2PLACEMENT3D_2 = placement3Ds.FirstOrDefault(a => a.Kod == extruded.IFCAXIS2PLACEMENT3D_2ST);
                    // The extrusion direction is kept apart from the placement axes; plain
                    // extrusions pass it into their Volume.
                    extruded.IFCDIRECTION_3 = directions.FirstOrDefault(a => a.Kod == extruded.IFCDIRECTION_3ST);
                }
                foreach (var revolved in revolvedAreaSolids)
                {
                    revolved.IFCCIRCLEPROFILEDEF_1 = circleProfileDefs.FirstOrDefault(a => a.Kod == revolved.IFCCIRCLEPROFILEDEF_1ST);
                    revolved.IFCARBITRARYCLOSEDPROFILEDEF_1 = polylines.FirstOrDefault(a => a.Kod == revolved.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    revolved.IFCAXIS2PLACEMENT3D_2 = placement3Ds.FirstOrDefault(a => a.Kod == revolved.IFCAXIS2PLACEMENT3D_2ST);
                    // Revolutions also resolve an axis placement, whose point and direction define
                    // the line they turn around.
                    revolved.IFCAXIS1PLACEMENT_3 = axis1Placements.FirstOrDefault(a => a.Kod == revolved.IFCAXIS1PLACEMENT_3ST);
                }
                foreach (var revolvedtaper in revolvedAreaSolidTapers)
                {
                    revolvedtaper.IFCCIRCLEPROFILEDEF_1 = circleProfileDefs.FirstOrDefault(a => a.Kod == revolvedtaper.IFCCIRCLEPROFILEDEF_1ST);
                    revolvedtaper.IFCARBITRARYCLOSEDPROFILEDEF_1 = polylines.FirstOrDefault(a => a.Kod == revolvedtaper.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    revolvedtaper.IFCAXIS2PLACEMENT3D_2 = placement3Ds.FirstOrDefault(a => a.Kod == revolvedtaper.IFCAXIS2PLACEMENT3D_2ST);
                    revolvedtaper.IFCAXIS1PLACEMENT_3 = axis1Placements.FirstOrDefault(a => a.Kod == revolvedtaper.IFCAXIS1PLACEMENT_3ST);
                    // In IFC attribute order, the fifth attribute of a tapered solid is its end
                    // profile; the start profile sits in the first slot and the end profile in the
                    // fifth.
                    revolvedtaper.IFCCIRCLEPROFILEDEF_5 = circleProfileDefs.FirstOrDefault(a => a.Kod == revolvedtaper.IFCCIRCLEPROFILEDEF_5ST);
                    revolvedtaper.IFCARBITRARYCLOSEDPROFILEDEF_5 = polylines.FirstOrDefault(a => a.Kod == revolvedtaper.IFCARBITRARYCLOSEDPROFILEDEF_5ST);
                }
                foreach (var extrudedtaper in extrudedAreaSolidTapers)
                {
                    extrudedtaper.IFCCIRCLEPROFILEDEF_1 = circleProfileDefs.FirstOrDefault(a => a.Kod == extrudedtaper.IFCCIRCLEPROFILEDEF_1ST);
                    extrudedtaper.IFCARBITRARYCLOSEDPROFILEDEF_1 = polylines.FirstOrDefault(a => a.Kod == extrudedtaper.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    extrudedtaper.IFCAXIS2PLACEMENT3D_2 = placement3Ds.FirstOrDefault(a => a.Kod == extrudedtaper.IFCAXIS2PLACEMENT3D_2ST);
                    extrudedtaper.IFCDIRECTION_3 = directions.FirstOrDefault(a => a.Kod == extrudedtaper.IFCDIRECTION_3ST);
                    extrudedtaper.IFCCIRCLEPROFILEDEF_5 = circleProfileDefs.FirstOrDefault(a => a.Kod == extrudedtaper.IFCCIRCLEPROFILEDEF_5ST);
                    extrudedtaper.IFCARBITRARYCLOSEDPROFILEDEF_5 = polylines.FirstOrDefault(a => a.Kod == extrudedtaper.IFCARBITRARYCLOSEDPROFILEDEF_5ST);
                }
                foreach (var product in ifcflowTerminals)
                {
                    // A terminal's product shape is the head of the chain: shape, shape
                    // representation, mapped items, then a representation map with its own
                    // placement.
                    product.IFCPRODUCTDEFINITIONSHAPE_7 = ifcproductDefinitionShapes.FirstOrDefault(a => a.Kod == product.IFCPRODUCTDEFINITIONSHAPE_7ST);
                }
                foreach (var ifcsurfaceStyleRendering in ifcsurfaceStyleRenderings)
                {
                    // The styling chain runs colour, rendering, surface style, presentation style
                    // assignment, styled item, and finally the extruded solid it colours.
                    ifcsurfaceStyleRendering.IFCCOLOURRGB_1 = ifccolourRGBs.FirstOrDefault(a => a.Kod == ifcsurfaceStyleRendering.IFCCOLOURRGB_1ST);
                }
                foreach (var ifcsurfaceStyle in ifcsurfaceStyles)
                {
                    ifcsurfaceStyle.IFCSURFACESTYLERENDERING_3 = ifcsurfaceStyleRenderings.Where(a => ifcsurfaceStyle.IFCSURFACESTYLERENDERING_3ST.Contains(a.Kod)).ToList();
                }
                foreach (var ifcpresentationStyle in ifcpresentationStyleAssignments)
                {
                    ifcpresentationStyle.IFCSURFACESTYLE_1 = ifcsurfaceStyles.Where(a => ifcpresentationStyle.IFCSURFACESTYLE_1ST.Contains(a.Kod)).ToList();
                }
                foreach (var ifcstyledItem in ifcstyledItems)
                {
                    ifcstyledItem.IFCEXTRUDEDAREASOLID_1 = extrudedAreaSolids.FirstOrDefault(a => a.Kod == ifcstyledItem.IFCEXTRUDEDAREASOLID_1ST);
                    // A styled item points at exactly one extruded solid and may list several
                    // style assignments.
                    ifcstyledItem.IFCPRESENTATIONSTYLEASSIGNMENT_2 = ifcpresentationStyleAssignments.Where(a => ifcstyledItem.IFCPRESENTATIONSTYLEASSIGNMENT_2ST.Contains(a.Kod)).ToList();
                }
                foreach (var ifcreldefinesbytype in ifcreldefinesbytypes)
                {
                    // Several terminals may share one type relation; the equipment type gives them
                    // their name.
                    ifcreldefinesbytype.IFCFLOWTERMINAL_5 = ifcflowTerminals.Where(a => ifcreldefinesbytype.IFCFLOWTERMINAL_5ST.Contains(a.Kod)).ToList();
                    ifcreldefinesbytype.IFCUNITARYEQUIPMENTTYPE_6 = ifcunitaryEquipmentTypes.FirstOrDefault(a => a.Kod == ifcreldefinesbytype.IFCUNITARYEQUIPMENTTYPE_6ST);
                }
                foreach (var ifcproductDefinition in ifcproductDefinitionShapes)
                {
                    // The product shape's third attribute is resolved to a single shape
                    // representation.
                    ifcproductDefinition.IFCSHAPEREPRESENTATION_3 = ifcshapeRepresentations.FirstOrDefault(a => a.Kod == ifcproductDefinition.IFCSHAPEREPRESENTATION_3ST);
                }
                foreach (var ifcshapeRepresentation in ifcshapeRepresentations)
                {
                    // One shape representation may list several mapped items or representation
                    // maps; each matching object is taken whose Kod occurs in the reference field.
                    ifcshapeRepresentation.IFCMAPPEDITEM_4 = ifcmappedItems.Where(a => ifcshapeRepresentation.IFCMAPPEDITEM_4ST.Contains(a.Kod)).ToList();
                    ifcshapeRepresentation.IFCREPRESENTATIONMAP_4 = ifcrepresentationMaps.Where(a => ifcshapeRepresentation.IFCREPRESENTATIONMAP_4ST.Contains(a.Kod)).ToList();
                }
                foreach (var ifcmappedItem in ifcmappedItems)
                {
                    // A mapped item pairs a representation map with the transformation operator
                    // that places it.
                    ifcmappedItem.IFCREPRESENTATIONMAP_1 = ifcrepresentationMaps.FirstOrDefault(a => a.Kod == ifcmappedItem.IFCREPRESENTATIONMAP_1ST);
                    ifcmappedItem.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2 = cartesianTransformationOperatorD3s.FirstOrDefault(a => a.Kod == ifcmappedItem.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2ST);
                }
                foreach (var ifcrepresentationMap in ifcrepresentationMaps)
                {
                    // A representation map has its own placement and its own shape representation.
                    ifcrepresentationMap.IFCAXIS2PLACEMENT3D_1 = placement3Ds.FirstOrDefault(a => a.Kod == ifcrepresentationMap.IFCAXIS2PLACEMENT3D_1ST);
                    ifcrepresentationMap.IFCSHAPEREPRESENTATION_2 = ifcshapeRepresentations.FirstOrDefault(a => a.Kod == ifcrepresentationMap.IFCSHAPEREPRESENTATION_2ST);
                }
                foreach (var ifcairTerminalType in ifcairTerminalTypes)
                {
                    ifcairTerminalType.IFCREPRESENTATIONMAP_7 = ifcrepresentationMaps.Where(a => ifcairTerminalType.IFCREPRESENTATIONMAP_7ST.Contains(a.Kod)).ToList();
                }
                foreach (var ifcpropertySet in ifcpropertySets)
                {
                    // A property set collects its single values by Kod; these values become family
                    // parameters later.
                    ifcpropertySet.IFCPROPERTYSINGLEVALUE_5 = ifcpropertySingleValues.Where(a => ifcpropertySet.IFCPROPERTYSINGLEVALUE_5ST.Contains(a.Kod)).ToList();
                }
                foreach (var ifcreldefinesbyproperties in ifcreldefinesbypropertieses)
                {
                    // A relation can list several terminals but only one property set.
                    ifcreldefinesbyproperties.IFCFLOWTERMINAL_5 = ifcflowTerminals.Where(a => ifcreldefinesbyproperties.IFCFLOWTERMINAL_5ST.Contains(a.Kod)).ToList();
                    ifcreldefinesbyproperties.IFCPROPERTYSET_6 = ifcpropertySets.FirstOrDefault(a => a.Kod == ifcreldefinesbyproperties.IFCPROPERTYSET_6ST);
                }

                //## parse from string to objects

                foreach (var item in polylinesIfc)
                {
                    // Points are added in the order the polyline lists them. A reference with no
                    // matching point adds null, and reading .Point later throws inside the
                    // per-solid catch, which drops that solid.
                    item.IFCCARTESIANPOINT_1 = new List<IFCCARTESIANPOINT>();
                    foreach (var s in item.IFCCARTESIANPOINT_1ST)
                    {
                        item.IFCCARTESIANPOINT_1.Add(points.FirstOrDefault(a => s == a.Kod));
                    }
                }
                foreach (var item in polylines)
                {
                    // A closed profile's outline is either a plain polyline or a composite curve,
                    // so one of these two lookups normally stays null.
                    item.IFCPOLYLINE_3 = polylinesIfc.FirstOrDefault(a => a.Kod == item.IFCPOLYLINE_3ST);
                    item.IFCCOMPOSITECURVE_3 = compositeCurves.FirstOrDefault(a => a.Kod == item.IFCCOMPOSITECURVE_3ST);
                }
                foreach (var item in compositeCurves)
                {
                    // Segments come out in the order the composite curve lists them, so the
                    // profile pieces are assembled along the curve.
                    item.IFCCOMPOSITECURVESEGMENT_1 = compositeCurveSegments.Where(a => item.IFCCOMPOSITECURVESEGMENT_1ST.Contains(a.Kod)).OrderBy(a => item.IFCCOMPOSITECURVESEGMENT_1ST.IndexOf(a.Kod)).ToList();
                }
                foreach (var item in compositeCurveSegments)
                {
                    // A segment is either a straight polyline run or a trimmed piece of a circle.
                    item.IFCPOLYLINE_3 = polylinesIfc.FirstOrDefault(a => a.Kod == item.IFCPOLYLINE_3ST);
                    item.IFCTRIMMEDCURVE_3 = trimmedCurves.FirstOrDefault(a => a.Kod == item.IFCTRIMMEDCURVE_3ST);
                }
                foreach (var item in trimmedCurves)
                {
                    // A trimmed curve is resolved to the circle it cuts; its trim parameters were
                    // already read when the line was parsed.
                    item.IFCCIRCLE_1 = circles.FirstOrDefault(a => a.Kod == item.IFCCIRCLE_1ST);
                }
                foreach (var item in circles)
                {
                    // Both placement lookups run against the same reference string, and only the
                    // list holding that Kod gives a match.
                    item.IFCAXIS2PLACEMENT2D_1 = placement2Ds.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT2D_1ST);
                    item.IFCAXIS2PLACEMENT3D_1 = placement3Ds.FirstOrDefault(a => a.Kod == item.IFCAXIS2PLACEMENT3D_1ST);
                }

                // These checks run before any geometry or transaction work, so a refusal here
                // leaves both the project and the disk untouched.
                List<string> familyNames = new List<string>();
                foreach (var item in ifcunitaryEquipmentTypes)
                {
                    // Each unitary equipment type contributes one candidate family name, taken
                    // from its eighth attribute.
                    familyNames.Add(item.Name_8);
                }
                // Holds one flag per checked name, true when the project has no instance of that
                // family yet; a single false value later turns off placement.
                List<bool> famnames = new List<bool>();
                foreach (var familyNameInitial in familyNames)
                {
                    // Replaces only slashes and backslashes here; for example, A/B\C becomes
                    // A_B_C.
                    string familyNameWithoutSpecialSymbols = familyNameInitial.Replace("\\", "_").Replace("/", "_");
                    // Every open document's title, with .rfa removed, is compared with the name. A
                    // match means a family of that name is already open, so the method warns and
                    // stops.
                    if (uiapp.Application.Documents.OfType<Document>().Select(a => a.Title.Replace(".rfa", "")).Contains(familyNameWithoutSpecialSymbols))
                    {
                        string t1 = "";
                        string t2 = "";
                        // The warning text at index 7 of the chosen language table is formatted
                        // with the name, and index 13 gives the caption; any language other than
                        // the three tested falls back to English.
                        if (App.Lang == LanguageType.Czech) { t1 = String.Format(Language.LangCZ[7], familyNameWithoutSpecialSymbols); t2 = Language.LangCZ[13]; }
                        else if (App.Lang == LanguageType.Russian) { t1 = String.Format(Language.LangRU[7], familyNameWithoutSpecialSymbols); t2 = Language.LangRU[13]; }
                        else if (App.Lang == LanguageType.German) { t1 = String.Format(Language.LangDE[7], familyNameWithoutSpecialSymbols); t2 = Language.LangDE[13]; }
                        else { t1 = String.Format(Language.LangEN[7], familyNameWithoutSpecialSymbols); t2 = Language.LangEN[13]; }

                        System.Windows.MessageBox.Show(t1, t2, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK,
                            System.Windows.MessageBoxOptions.DefaultDesktopOnly);
                        // Returns before anything has been written, so an open family blocks the
                        // whole file, not just this name.
                        return;
                    }
                    //can reload in project?
                    var project = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                        .FirstOrDefault(a => a.Symbol.FamilyName == familyNameWithoutSpecialSymbols);
                    // A family counts as new when the project holds no instance of a family with
                    // this name. One existing family among the names later turns off interactive
                    // placement for all of them.
                    bool createdNewFamily = project == null;
                    // Flags are added in the same order as the names, up to the point where a
                    // return cuts the loop short.
                    famnames.Add(createdNewFamily);
                    // When loading into a project that already has this family, the user must
                    // confirm with Yes. When saving to disk, no question is asked.
                    if (!saveFamily && !createdNewFamily)
                    {
                        string t1 = ""; string t2 = "";
                        if (App.Lang == LanguageType.Czech) { t1 = String.Format(Language.LangCZ[8], familyNameWithoutSpecialSymbols); t2 = Language.LangCZ[13]; }
                        else if (App.Lang == LanguageType.Russian) { t1 = String.Format(Language.LangRU[8], familyNameWithoutSpecialSymbols); t2 = Language.LangRU[13]; }
                        else if (App.Lang == LanguageType.German) { t1 = String.Format(Language.LangDE[8], familyNameWithoutSpecialSymbols); t2 = Language.LangDE[13]; }
                        else { t1 = String.Format(Language.LangEN[8], familyNameWithoutSpecialSymbols); t2 = Language.LangEN[13]; }

                        if (System.Windows.MessageBox.Show(
                                t1, t2,
                                MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes,
                                System.Windows.MessageBoxOptions.DefaultDesktopOnly) != MessageBoxResult.Yes)
                        {
                            // Any answer other than Yes aborts the whole method, including names
                            // that were already checked.
                            return;
                        }
                    }
                }

                // Turns each plain extrusion into Volume entries that carry the solid's Kod. One
                // solid can add up to three entries when more than one profile form resolved.
                foreach (var extrude in extrudedAreaSolids)
                {
                    try
                    {
                        // Unstyled extrusions keep colour false and visibility 0.
                        bool colour = false;
                        double visibility = 0;
                        if (ifcstyledItems.Select(a => a.IFCEXTRUDEDAREASOLID_1ST).Contains(extrude.Kod))
                        {
                            colour = true;
                            // Follows the first assignment, then the first surface style, then the
                            // first rendering, down to Visibility_2. A broken link anywhere in
                            // this chain throws, and the catch drops the whole solid, including
                            // its geometry.
                            visibility = ifcstyledItems.FirstOrDefault(a => a.IFCEXTRUDEDAREASOLID_1ST == extrude.Kod).IFCPRESENTATIONSTYLEASSIGNMENT_2.FirstOrDefault()
                                .IFCSURFACESTYLE_1.FirstOrDefault()
                                .IFCSURFACESTYLERENDERING_3.FirstOrDefault().Visibility_2;
                        }

                        // Composite curve outlines become an ordered list of CurveCL pieces that
                        // follows the segment order.
                        List<CurveCL> curveCLs = new List<CurveCL>();
                        if (extrude.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && extrude.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && extrude.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (var curve in extrude.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    // A straight segment becomes a CurveCL built from its list of
                                    // points.
                                    curveCLs.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList()));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    // A circular segment uses the centre of the circle's 2D
                                    // placement, its radius and the two trim parameter values. A
                                    // circle that has no resolved 2D placement throws here, and
                                    // the catch drops the solid.
                                    curveCLs.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        // Circle profile: centre and radius go in, with the extrusion direction,
                        // the placement's axis and reference direction, and the depth.
                        if (extrude.IFCCIRCLEPROFILEDEF_1 != null)
                        {
                            volumes.Add(new Volume(extrude.Kod, extrude.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, extrude.IFCDIRECTION_3.Direction, new List<XYZ> { extrude.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrude.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrude.delka_4, extrude.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, extrude.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, null, colour, visibility));
                        }
                        // Polyline profile: the point list goes in, and the circle slots stay null
                        // and 0.
                        if (extrude.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && extrude.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(extrude.Kod, extrude.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, extrude.IFCDIRECTION_3.Direction, new List<XYZ> { extrude.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrude.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrude.delka_4, null, null, 0, 0, extrude.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, colour, visibility));
                        }
                        // Composite profile: the CurveCL list goes in; the circle and polyline
                        // slots stay empty.
                        if (curveCLs.Count != 0)
                        {
                            volumes.Add(new Volume(extrude.Kod, extrude.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, extrude.IFCDIRECTION_3.Direction, new List<XYZ> { extrude.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrude.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrude.delka_4, null, null, 0, 0, null, null, curveCLs, null, colour, visibility));
                        }
                    }
                    catch { }
                }
                // Revolutions fill the same Volume layout but add the axis point and use the axis
                // direction and uhel_4. They pass colour false, so styling never applies to them.
                foreach (var revolve in revolvedAreaSolids)
                {
                    try
                    {
                        List<CurveCL> curveCLs = new List<CurveCL>();
                        if (revolve.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && revolve.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && revolve.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (var curve in revolve.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    curveCLs.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList()));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    curveCLs.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        if (revolve.IFCCIRCLEPROFILEDEF_1 != null)
                        {
                            // Circle profile turned around the axis, with the second circle slot
                            // left empty.
                            volumes.Add(new Volume(revolve.Kod, revolve.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolve.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolve.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolve.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolve.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolve.uhel_4, revolve.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, revolve.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, null, false));
                        }
                        if (revolve.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && revolve.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(revolve.Kod, revolve.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolve.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolve.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolve.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolve.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolve.uhel_4, null, null, 0, 0, revolve.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false));
                        }
                        // Composite outline turned around the axis, using the curve slot for the
                        // start profile.
                        if (curveCLs.Count != 0)
                        {
                            volumes.Add(new Volume(revolve.Kod, revolve.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolve.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolve.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolve.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolve.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolve.uhel_4, null, null, 0, 0, null, null, curveCLs, null, false));
                        }
                    }
                    catch { }
                }
                // Tapered revolutions build curve lists for both the start and the end profile.
                // All nine pairings of circle, polyline and curve list are covered, each in its
                // own if below, with start data in the first slot of each pair and end data in the
                // second.
                foreach (var revolvetaper in revolvedAreaSolidTapers)
                {
                    try
                    {
                        List<CurveCL> curveCLs = new List<CurveCL>();
                        // Holds the end profile's pieces, built from the fifth attribute with the
                        // same rules as the start list.
                        List<CurveCL> curveCLs2 = new List<CurveCL>();
                        if (revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (var curve in revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    curveCLs.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList()));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    curveCLs.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        if (revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (var curve in revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    curveCLs2.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList()));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    curveCLs2.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        // Circle to circle: two centres followed by two radii.
                        if (revolvetaper.IFCCIRCLEPROFILEDEF_1 != null && revolvetaper.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, revolvetaper.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCCIRCLEPROFILEDEF_1.polomer_4, revolvetaper.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, null, null, false));
                        }
                        // Polyline to polyline: two point lists.
                        if (revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, null, null, 0, 0, revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false));
                        }
                        // Curve list to curve list: both curve slots are filled.
                        if (curveCLs.Count != 0 && curveCLs2.Count != 0)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, null, null, 0, 0, null, null, curveCLs, curveCLs2, false));
                        }
                        // Polyline start to circle end: the end circle fills the second centre and
                        // radius slots.
                        if (revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && revolvetaper.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, null, revolvetaper.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, revolvetaper.IFCCIRCLEPROFILEDEF_5.polomer_4, revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false));
                        }
                        // Circle start to polyline end: the polyline goes into the end point-list
                        // slot.
                        if (revolvetaper.IFCCIRCLEPROFILEDEF_1 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, revolvetaper.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, revolvetaper.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false));
                        }
                        // Polyline start to curve-list end.
                        if (revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && curveCLs2.Count != 0)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, null, null, 0, 0, revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, curveCLs2, false));
                        }
                        // Curve-list start to polyline end.
                        if (curveCLs.Count != 0 && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, null, null, 0, 0, null, revolvetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), curveCLs, null, false));
                        }
                        // Circle start to curve-list end.
                        if (revolvetaper.IFCCIRCLEPROFILEDEF_1 != null && curveCLs2.Count != 0)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, revolvetaper.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, revolvetaper.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, curveCLs2, false));
                        }
                        // Curve-list start to circle end.
                        if (curveCLs.Count != 0 && revolvetaper.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(revolvetaper.Kod, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, revolvetaper.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ> { revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, revolvetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, revolvetaper.uhel_4, null, revolvetaper.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, revolvetaper.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, curveCLs, null, false));
                        }
                    }
                    catch { }
                }
                // Tapered extrusions use the same nine pairings as tapered revolutions, but pass
                // null for the axis point and for the direction, and use delka_4 as the length.
                foreach (var extrudetaper in extrudedAreaSolidTapers)
                {
                    try
                    {
                        List<CurveCL> curveCLs = new List<CurveCL>();
                        List<CurveCL> curveCLs2 = new List<CurveCL>();
                        if (extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (var curve in extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    curveCLs.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList()));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    curveCLs.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        if (extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (var curve in extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (curve.IFCPOLYLINE_3 != null)
                                {
                                    curveCLs2.Add(new CurveCL(curve.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList()));
                                }
                                else if (curve.IFCTRIMMEDCURVE_3 != null)
                                {
                                    curveCLs2.Add(new CurveCL(null, new PartCircle(curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, curve.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, curve.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        if (extrudetaper.IFCCIRCLEPROFILEDEF_1 != null && extrudetaper.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            // Unlike a plain extrusion, no separate extrusion direction goes in
                            // here; only the placement's axis and reference direction are passed.
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, extrudetaper.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, extrudetaper.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, extrudetaper.IFCCIRCLEPROFILEDEF_1.polomer_4, extrudetaper.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, null, null, false));
                        }
                        if (extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, null, null, 0, 0, extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false));
                        }
                        if (curveCLs.Count != 0 && curveCLs2.Count != 0)
                        {
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, null, null, 0, 0, null, null, curveCLs, curveCLs2, false));
                        }
                        if (extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && extrudetaper.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, null, extrudetaper.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, extrudetaper.IFCCIRCLEPROFILEDEF_5.polomer_4, extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false));
                        }
                        if (extrudetaper.IFCCIRCLEPROFILEDEF_1 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, extrudetaper.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, extrudetaper.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false));
                        }
                        if (extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && curveCLs2.Count != 0)
                        {
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, null, null, 0, 0, extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, curveCLs2, false));
                        }
                        if (curveCLs.Count != 0 && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, null, null, 0, 0, null, extrudetaper.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), curveCLs, null, false));
                        }
                        if (extrudetaper.IFCCIRCLEPROFILEDEF_1 != null && curveCLs2.Count != 0)
                        {
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, extrudetaper.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, extrudetaper.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, curveCLs2, false));
                        }
                        if (curveCLs.Count != 0 && extrudetaper.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            volumes.Add(new Volume(extrudetaper.Kod, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ> { extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, extrudetaper.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, extrudetaper.delka_4, null, extrudetaper.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, extrudetaper.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, curveCLs, null, false));
                        }
                    }
                    catch { }
                }

                // Holds the location points of the instances placed for the first loaded terminal;
                // later terminals place their own instances at these same points.
                List<XYZ> origins = new List<XYZ>();
                // Stays true until the first interactive placement has gathered the origins; after
                // that, placement is automatic.
                bool createFamily = true;
                // Collects every instance placed or gathered during the run.
                List<FamilyInstance> createdFamilyInstance = new List<FamilyInstance>();

                // Holds the temp file path of the current terminal's family, reused for writing,
                // opening and deleting.
                string invisiblePoint = "";
                // Every project transaction in the loop is gathered here, and Assimilate at the
                // end merges them into one undo step.
                using (TransactionGroup trg = new TransactionGroup(doc, "Lorberia create family"))
                {
                    trg.Start();
                    // Each terminal goes through the same cycle: write the template, open it,
                    // build geometry and parameters, then save or load. An exception skips the
                    // rest of that terminal only.
                    foreach (IFCFLOWTERMINAL terminal in ifcflowTerminals)
                    {
                        try
                        {
                            // Collects the property relations whose reference field contains this
                            // terminal's Kod.
                            var properties = ifcreldefinesbypropertieses.Where(a => a.IFCFLOWTERMINAL_5ST.Contains(terminal.Kod)).ToList();

                            // Opens a progress bar for each terminal; the load branch closes it
                            // again before placement starts.
                            ProgressBarControl.OtevriProgessBar();
                            // The range counts one step after opening, one per mapped item, one
                            // per property relation and one after loading. For example, 3
                            // relations and 4 mapped items give 3 + 2 + 4 = 9 steps, which matches
                            // the nine updates made in the load branch.
                            ProgressBarControl.NastavRozsah(properties.Count + 2 + terminal.IFCPRODUCTDEFINITIONSHAPE_7.IFCSHAPEREPRESENTATION_3.IFCMAPPEDITEM_4.Count);

                            byte[] resource;

                            // The embedded template matches the running Revit version string; any
                            // version not listed falls back to the 2021 template.
                            switch (uiapp.Application.VersionNumber)
                            {
                                case "2021":
                                    resource = Properties.Resources.familyGen2021;
                                    break;
                                case "2022":
                                    resource = Properties.Resources.familyGen2022;
                                    break;
                                case "2023":
                                    resource = Properties.Resources.familyGen2023;
                                    break;
                                case "2024":
                                    resource = Properties.Resources.familyGen2024;
                                    break;
                                case "2025":
                                    resource = Properties.Resources.familyGen2025;
                                    break;
                                case "2026":
                                    resource = Properties.Resources.familyGen2026;
                                    break;
                                default:
                                    resource = Properties.Resources.familyGen2021;
                                    break;
                            }

                            string familyName1 = "";

                            // The template bytes are written to disk, because Revit opens a family
                            // only from a file.
                            using (Stream outputStream = new MemoryStream(resource))
                            {
                                if (outputStream == null)
                                {
                                    return;
                                }
                                // The family file name comes from the first type relation that
                                // lists this terminal. With no such relation this throws, and the
                                // terminal is skipped.
                                familyName1 = ifcreldefinesbytypes.FirstOrDefault(a => a.IFCFLOWTERMINAL_5ST.Contains(terminal.Kod)).IFCUNITARYEQUIPMENTTYPE_6.Name_8 + ".rfa";

                                // Replaces every character that Windows forbids in file names; for
                                // example, Box 1:2 becomes Box 1_2.rfa.
                                familyName1 = familyName1.Replace("\\", "_").Replace("?", "_").Replace("<", "_").Replace(">", "_").Replace(":", "_")
                                    .Replace("*", "_").Replace("|", "_").Replace("\"", "_").Replace("/", "_");

                                // The temp copy sits in the user's temp folder under the family's
                                // own name.
                                invisiblePoint = Path.GetTempPath() + familyName1;

                                // Deletes a leftover copy first; any failure is ignored and the
                                // write below is attempted anyway.
                                try { if (File.Exists(invisiblePoint)) { try { File.Delete(invisiblePoint); } catch { } } } catch { }
                                // If writing fails, the catch closes any open document whose title
                                // is the family name, without saving, and writes again. If that
                                // also fails, the open call below works on whatever file is
                                // already there.
                                try
                                {
                                    using (Stream fileStream = File.OpenWrite(invisiblePoint))
                                    {
                                        outputStream.CopyTo(fileStream);
                                    }
                                }
                                //exist already open
                                catch { try { uiapp.Application.Documents.OfType<Document>().FirstOrDefault(a => a.Title == familyName1.Replace(".rfa", "")).Close(false); using (Stream fileStream = File.OpenWrite(invisiblePoint)) { outputStream.CopyTo(fileStream); } } catch { } }
                            }
                            // Opens the temp copy as a family document; if this throws, the
                            // terminal is skipped.
                            Document source = app.OpenDocumentFile(invisiblePoint);
                            // A zero vector, so instances created from origins land exactly on the
                            // recorded points.
                            XYZ moveinvisibleFloatPoint = new XYZ();
                            List<ElementId> ids = new List<ElementId>();
                            // Records each added parameter and its value, so they can be copied
                            // onto existing project instances after loading.
                            List<ParametrEdit> idsChanged = new List<ParametrEdit>();
                            ProgressBarControl.AktualizujPrBar();

                            // All family edits happen in this one transaction, which is committed
                            // before the family is saved or loaded.
                            using (Transaction t = new Transaction(source, "Create Family"))
                            {
                                t.Start();
                                foreach (var mappedItem in terminal.IFCPRODUCTDEFINITIONSHAPE_7.IFCSHAPEREPRESENTATION_3.IFCMAPPEDITEM_4)
                                {
                                    // Builds the geometry for one mapped item, handing over the
                                    // shared Volume list, the connectors, the polylines, the
                                    // circles and all mapped items.
                                    CreateGeometryAndTransform(mappedItem, volumes, source, ids, konectorList, polylinesIfc, circles, ifcmappedItems);
                                    ProgressBarControl.AktualizujPrBar();
                                }

                                try
                                {
                                    // The template parameter is looked up by its Czech table name;
                                    // when it exists, its value is set to 0.
                                    var energe = source.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => a.Definition.Name == Language.LangCZ[9]);
                                    if (energe != null) { source.FamilyManager.Set(energe, 0); }
                                    // For other languages, fixed element ids inside the
                                    // just-opened template are renamed. Any failure is swallowed,
                                    // and the elements keep the names they had.
                                    if (App.Lang != LanguageType.Czech)
                                    {
                                        if (App.Lang == LanguageType.Russian)
                                        {
                                            // The id is read as a graphics style, and its category
                                            // is renamed. A null result or a failed cast throws
                                            // and skips all renaming.
                                            source.GetElement((source.GetElement(new ElementId(649206)) as GraphicsStyle).GraphicsStyleCategory.Id).Name = "Символ";
                                            // Three template elements get the same localized text
                                            // from index 9.
                                            source.GetElement(new ElementId(1275955)).Name = Language.LangRU[9];
                                            source.GetElement(new ElementId(1275958)).Name = Language.LangRU[9];
                                            source.GetElement(new ElementId(1275957)).Name = Language.LangRU[9];
                                            // The parameter is renamed to match the elements
                                            // renamed above; it is left alone when the lookup
                                            // found nothing.
                                            if (energe != null) { source.FamilyManager.RenameParameter(energe, Language.LangRU[9]); }
                                        }
                                        else
                                        {
                                            source.GetElement((source.GetElement(new ElementId(649206)) as GraphicsStyle).GraphicsStyleCategory.Id).Name = "Symbol";
                                            source.GetElement(new ElementId(1275955)).Name = Language.LangEN[9];
                                            source.GetElement(new ElementId(1275958)).Name = Language.LangEN[9];
                                            source.GetElement(new ElementId(1275957)).Name = Language.LangEN[9];
                                            if (energe != null) { source.FamilyManager.RenameParameter(energe, Language.LangEN[9]); }
                                        }

                                    }
                                }
                                catch { }

                                // Each relation is handled in its own try, so an exception stops
                                // only the remaining values of this relation; the next relation
                                // still runs, and the progress bar still advances.
                                foreach (var ifcrelDefine in properties)
                                {
                                    try
                                    {
                                        // GroupConverter maps the property set's group name to the
                                        // group that all parameters added from this set will use.
                                        BuiltInParameterGroup market = GroupConverter(ifcrelDefine.IFCPROPERTYSET_6.GroupName_3);

                                        foreach (var propertySet in ifcrelDefine.IFCPROPERTYSET_6.IFCPROPERTYSINGLEVALUE_5)
                                        {
                                            // Square brackets become parentheses, for example Flow
                                            // [m3/h] becomes Flow (m3/h). The cleaned name is
                                            // written back into the value object.
                                            propertySet.ParameterName_1 = propertySet.ParameterName_1.Replace('[', '(').Replace(']', ')');
                                            // Stays true unless the name matched a built-in model
                                            // parameter, which is set instead of adding a new one.
                                            bool addParemeter = true;
                                            //změna popisu
                                            if (propertySet.ParameterName_1 == "Model" || propertySet.ParameterName_1 == "Группа модели")
                                            {
                                                // English and Russian names of the model field go to
                                                // the built-in model parameter, found by comparing
                                                // parameter ids with the enum value, and receive the
                                                // string value.
                                                source.FamilyManager.Set(source.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => fpa.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_MODEL), propertySet.ParameterValueAsString_3);
                                            }
                                            else if (propertySet.ParameterName_1 == "Manufacturer" || propertySet.ParameterName_1 == "Výrobce" || propertySet.ParameterName_1 == "Изготовитель")
                                            {
                                                // Manufacturer names in three languages go to the
                                                // built-in manufacturer parameter.
                                                source.FamilyManager.Set(source.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => fpa.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_MANUFACTURER), propertySet.ParameterValueAsString_3);
                                            }
                                            else if (propertySet.ParameterName_1 == "URL")
                                            {
                                                source.FamilyManager.Set(source.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => fpa.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_URL), propertySet.ParameterValueAsString_3);
                                            }
                                            else if (propertySet.ParameterName_1 == "Description" || propertySet.ParameterName_1 == "Popis" || propertySet.ParameterName_1 == "Описание")
                                            {
                                                // Description names in three languages go to the
                                                // built-in description parameter.
                                                source.FamilyManager.Set(source.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => fpa.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_DESCRIPTION), propertySet.ParameterValueAsString_3);
                                            }
                                            else if (propertySet.ParameterName_1 == "Type Comments" || propertySet.ParameterName_1 == "Komentáře k typům" || propertySet.ParameterName_1 == "Комментарии к типоразмеру")
                                            {
                                                // Type comment names in three languages go to the
                                                // built-in type comments parameter.
                                                source.FamilyManager.Set(source.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => fpa.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_TYPE_COMMENTS), propertySet.ParameterValueAsString_3);
                                            }
                                            else
                                            {
                                                // For any other name, an existing family parameter
                                                // with the same name is looked for.
                                                foreach (var x in source.FamilyManager.Parameters.OfType<FamilyParameter>())
                                                {
                                                    if (x.Definition.Name == propertySet.ParameterName_1)
                                                    {
                                                        // If the parameter found is one of these built-ins,
                                                        // its string value is set and nothing is added.
                                                        if (x.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_URL || x.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_MODEL || x.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_DESCRIPTION || x.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_MANUFACTURER || x.Id.IntegerValue() == (long)BuiltInParameter.WINDOW_MODEL || x.Id.IntegerValue() == (long)BuiltInParameter.ALL_MODEL_TYPE_COMMENTS)
                                                        {
                                                            source.FamilyManager.Set(x, propertySet.ParameterValueAsString_3);
                                                            addParemeter = false; break;
                                                        }
                                                        // Any other clash adds _02 to the name, for example
                                                        // Width becomes Width_02. The suffix is added once
                                                        // only, so if Width_02 also exists, AddParameter
                                                        // throws and the rest of this relation is skipped.
                                                        propertySet.ParameterName_1 = propertySet.ParameterName_1 + "_02";
                                                        break;
                                                    }
                                                }

                                                // The parameter type is the first value slot that
                                                // holds data, in this order: string when not null,
                                                // then area, volume, number, noise, air flow,
                                                // length, integer, mass, pressure, power, voltage
                                                // and current. Numeric slots at or below -10000000
                                                // count as empty. For example, a value that has only
                                                // an area of 2.5 becomes an Area parameter.
                                                if (addParemeter)
                                                {
                                                    if (propertySet.ParameterValueAsString_3 != null)
                                                    {
                                                        // The final argument true makes this an instance
                                                        // parameter. The same holds for every parameter
                                                        // added from a property set.
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.String.Text, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsString_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaS = propertySet.ParameterValueAsString_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsArea_3 > -10000000) //Площадь
                                                    {
                                                        // Area values are stored as they were parsed, with
                                                        // no unit conversion in this method.
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.Area, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsArea_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsArea_3
                                                        });
                                                    } // plochy
                                                    else if (propertySet.ParameterValueAsVolume_3 > -10000000) //Объём
                                                    {

                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.Volume, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsVolume_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsVolume_3
                                                        });
                                                    }//objemy údaje
                                                    else if (propertySet.ParameterValueAsDouble_3 > -10000000) //Количество
                                                    {
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.Number, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsDouble_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsDouble_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsNoise_3 > -10000000)
                                                    {
                                                        // Noise values have no dedicated spec here and are
                                                        // added as a plain number.
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.Number, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsNoise_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsNoise_3
                                                        });
                                                    } // decibel ... Уровень шума
                                                    else if (propertySet.ParameterValueAsVOLUMETRICFLOWRATEMEASURE_3 > -10000000) //Расход воздуха
                                                    {
                                                        // Volumetric flow values use the air flow spec.
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.AirFlow, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsVOLUMETRICFLOWRATEMEASURE_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsVOLUMETRICFLOWRATEMEASURE_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsLength_3 > -10000000)
                                                    {
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.Length, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsLength_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsLength_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsInteger_3 > -10000000)
                                                    {
                                                        // Integers use the integer spec but are recorded as
                                                        // doubles in HodnotaD for the later copy step.
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.Int.Integer, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsInteger_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsInteger_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsMass_3 > -10000000)
                                                    {
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.Mass, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsMass_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsMass_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsPressure_3 > -10000000)
                                                    {
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.HvacPressure, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsPressure_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsPressure_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsPower_3 > -10000000) // Параметры эл. цепи
                                                    {
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.ElectricalPower, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsPower_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsPower_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsVoltage_3 > -10000000) // Параметры эл. цепи
                                                    {
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.ElectricalPotential, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsVoltage_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsVoltage_3
                                                        });
                                                    }
                                                    else if (propertySet.ParameterValueAsElectricCurrent_3 > -10000000) //Сила  Параметры эл. цепи
                                                    {
                                                        FamilyParameter ss = source.FamilyManager.AddParameter(propertySet.ParameterName_1, ParameterUtils.GetParameterGroupTypeId(market), SpecTypeId.Current, true);
                                                        source.FamilyManager.Set(ss, propertySet.ParameterValueAsElectricCurrent_3);
                                                        idsChanged.Add(new ParametrEdit
                                                        {
                                                            Jmeno = propertySet.ParameterName_1,
                                                            HodnotaD = propertySet.ParameterValueAsElectricCurrent_3
                                                        });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    // One progress step per relation, whether or not its values
                                    // were added.
                                    ProgressBarControl.AktualizujPrBar();
                                }

                                try
                                {
                                    // The header's path and code fields become text type
                                    // parameters in the Identity Data group, since the final
                                    // argument is false. Each is added only when it is not empty,
                                    // and a failure such as an existing name is ignored.
                                    if (!string.IsNullOrEmpty(productPath))
                                    {
                                        FamilyParameter ss = source.FamilyManager.AddParameter("LorberiaFileName", ParameterUtils.GetParameterGroupTypeId(BuiltInParameterGroup.PG_IDENTITY_DATA), SpecTypeId.String.Text, false);
                                        source.FamilyManager.Set(ss, productPath);
                                    }
                                    if (!string.IsNullOrEmpty(productKod))
                                    {
                                        FamilyParameter ss = source.FamilyManager.AddParameter("LorberiaCode", ParameterUtils.GetParameterGroupTypeId(BuiltInParameterGroup.PG_IDENTITY_DATA), SpecTypeId.String.Text, false);
                                        source.FamilyManager.Set(ss, productKod);
                                    }
                                }
                                catch { }

                                try
                                {
                                    // The current type takes the sanitized file name, .rfa
                                    // extension included; a failure leaves the template's type
                                    // name.
                                    source.FamilyManager.RenameCurrentType(familyName1);
                                }
                                catch { }

                                // The family document holds its geometry and parameters from this
                                // point on, both for saving and for loading.
                                t.Commit();
                            }

                            // Saving takes the place of loading: nothing is placed in doc, and the
                            // origins are not used.
                            if (saveFamily)
                            {
                                SaveFileDialog sd = new SaveFileDialog { Filter = "Revit family (*.rfa)|*.rfa" };
                                // Cancelling closes the family without saving and returns from the
                                // whole method, so any later terminals are not processed.
                                if (sd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                {
                                    source.Close(false);
                                    ProgressBarControl.ZavriProgessBar();
                                    return;
                                }

                                SaveAsOptions saveAsOptions = new SaveAsOptions();
                                // Allows the chosen file to be replaced without an error.
                                saveAsOptions.OverwriteExistingFile = true;

                                source.SaveAs(sd.FileName, saveAsOptions);
                                // The saved family is closed, and the temp copy it came from is
                                // removed; a delete failure leaves the copy behind.
                                source.Close(false);
                                try { System.IO.File.Delete(invisiblePoint); } catch { }
                            }
                            else
                            {
                                // Loads the finished family into the project, with FamilyOption
                                // passed as the load options handler.
                                Family f = source.LoadFamily(doc, new FamilyOption());
                                //project does not contain this type -> mean family will be loaded and select place in the project
                                if (new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfType<FamilyInstance>().FirstOrDefault(a => a.Symbol.FamilyName == f.Name) == null) { loaded = true; }

                                // The family document is closed before the project transaction
                                // starts; only doc is edited from here on.
                                source.Close(false);
                                // Copies the recorded parameter values onto every instance of this
                                // family that already sits in doc.
                                using (Transaction transaction = new Transaction(doc, "Load family"))
                                {
                                    transaction.Start();
                                    foreach (var family in new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(a => a.Symbol.FamilyName == f.Name))
                                    {
                                        foreach (var data in idsChanged)
                                        {
                                            // Only parameters that exist on the instance are
                                            // touched, and the name Source_adu_file is always
                                            // skipped.
                                            if (family.LookupParameter(data.Jmeno) != null && data.Jmeno != "Source_adu_file")
                                            {
                                                if (family.LookupParameter(data.Jmeno).StorageType == StorageType.String)
                                                {
                                                    // A string is written only when a string value was
                                                    // recorded and differs, so numeric records never
                                                    // change text parameters.
                                                    if (data.HodnotaS != null && family.LookupParameter(data.Jmeno).AsString() != data.HodnotaS)
                                                    {
                                                        family.LookupParameter(data.Jmeno).Set(data.HodnotaS);
                                                    }
                                                }
                                                else if (family.LookupParameter(data.Jmeno).StorageType == StorageType.Double)
                                                {
                                                    // A double is written only when it differs, for
                                                    // example an instance value of 0.3 replaced by a
                                                    // recorded 0.35.
                                                    if (family.LookupParameter(data.Jmeno).AsDouble() != data.HodnotaD)
                                                    {
                                                        family.LookupParameter(data.Jmeno).Set(data.HodnotaD);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    transaction.Commit();
                                }

                                // The first symbol of the loaded family is the one activated and
                                // placed below.
                                FamilySymbol s = doc.GetElement(f.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
                                // Removes the temp copy and the numbered backup beside it, for
                                // example Box.rfa and Box.0001.rfa; a failed delete is ignored.
                                if (System.IO.File.Exists(invisiblePoint)) { try { System.IO.File.Delete(invisiblePoint); } catch { } }
                                if (System.IO.File.Exists(invisiblePoint.Replace(".rfa", ".0001.rfa"))) { try { System.IO.File.Delete(invisiblePoint.Replace(".rfa", ".0001.rfa")); } catch { } }

                                ProgressBarControl.AktualizujPrBar();
                                // The progress bar is closed before the prompt, so it does not
                                // stay open during interactive placement.
                                ProgressBarControl.ZavriProgessBar();

                                // Placement happens only after a family has been loaded that had
                                // no instances before. The first time, the user places the
                                // instances; after that, each family is copied onto the recorded
                                // origins.
                                if (loaded)
                                {
                                    if (createFamily)
                                    {
                                        try
                                        {
                                            // A symbol has to be active before it can be placed,
                                            // so activation runs in its own short transaction.
                                            if (!s.IsActive)
                                            {
                                                using (Transaction transaction = new Transaction(doc, "Load Family"))
                                                {
                                                    transaction.Start();
                                                    s.Activate();
                                                    transaction.Commit();
                                                }
                                            }
                                            // The user is asked to place instances only when every
                                            // family name was new. Any exception from the prompt,
                                            // such as ending placement, is swallowed, so the
                                            // instances are still gathered.
                                            try { if (!famnames.Contains(false)) { uidoc.PromptForFamilyInstancePlacement(s); } } catch { }
                                            // Instances are collected by family after placement,
                                            // and their location points become the origins for
                                            // later terminals. An instance without a point location
                                            // throws here and leaves createFamily true, so the
                                            // next terminal prompts again.
                                            var afis = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(a => a.Symbol.FamilyName == f.Name).ToList();
                                            createdFamilyInstance.AddRange(afis);
                                            origins.AddRange(afis.Select(a => (a.Location as LocationPoint).Point));
                                            createFamily = false;
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        // Later terminals get one instance per recorded origin.
                                        // For example, if the user placed the first family at
                                        // points A and B, this family also gets instances at A and
                                        // B.
                                        using (Transaction transaction = new Transaction(doc, "Load Family"))
                                        {
                                            transaction.Start();
                                            try
                                            {
                                                // Activation happens inside this transaction,
                                                // because no separate one is opened here.
                                                if (!s.IsActive) { s.Activate(); }
                                                foreach (var instanceTypes in origins)
                                                {
                                                    // The same check as the prompt: nothing is placed
                                                    // when any name was already in the project.
                                                    if (!famnames.Contains(false))
                                                    {
                                                        FamilyInstance famInstance = doc.Create.NewFamilyInstance(instanceTypes + moveinvisibleFloatPoint, s, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                                                        createdFamilyInstance.Add(famInstance);
                                                    }
                                                }
                                            }
                                            catch { }
                                            // Commits even after a failure part way through,
                                            // keeping the instances made before it.
                                            transaction.Commit();
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }

                    // Merges all the project transactions of the run into one undo step.
                    trg.Assimilate();
                    // Closes the progress bar that was left open, for example after a terminal
                    // that failed or was saved.
                    ProgressBarControl.ZavriProgessBar();
                }
            }
            catch { }
        }
    }
}
