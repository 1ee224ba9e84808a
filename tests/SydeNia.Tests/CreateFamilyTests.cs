using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydeNia.Tests
{
    public class CreateFamilyTests
    {
        internal static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        internal static UIApplication NewProject(LanguageType language = LanguageType.English_USA)
        {
            var app = new Application("2023", language);
            return new UIApplication(app) { ActiveUIDocument = new UIDocument(app.NewProjectDocument("Project1")) };
        }

        internal static Document Import(string file, UIApplication uiapp)
        {
            var doc = uiapp.ActiveUIDocument.Document;
            // Returns the project document so callers can inspect what the import added.
            Helper.CreateFamily(Data(file), uiapp, uiapp.ActiveUIDocument, doc, uiapp.Application, false);
            return doc;
        }

        /// <summary>
        /// Matching uses each argument's GetType, so no argument may be null and each must have
        /// exactly the parameter's type, for example List&lt;XYZ&gt; rather than an
        /// IList&lt;XYZ&gt; variable holding another class; First throws when no overload matches.
        /// </summary>
        private static object Call(string method, params object[] args) =>
            typeof(Helper).GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
                .First(m => m.Name == method && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType())))
                .Invoke(null, args);

        [Fact]
        public void SampleBecomesLoadedFamilyWithSolidsConnectorAndParameters()
        {
            var uiapp = NewProject();
            uiapp.ActiveUIDocument.PlacementPoints.Add(new XYZ(1, 2, 0));
            var project = Import("unit.ifc", uiapp);

            var family = Assert.Single(project.Elements.OfType<Family>());
            Assert.Equal("Sample AHU", family.Name);
            var solids = family.Source.Elements.OfType<GenericForm>().Select(f => f.Solid.Volume).ToList();
            // Solid volumes in cubic feet are compared after rounding to four decimals.
            Assert.Equal(new[] { 8.4755, 1.1038, 0.1300 }, solids.Select(v => Math.Round(v, 4)));
            var connector = Assert.Single(family.Source.Elements.OfType<ConnectorElement>());
            Assert.Equal(ConnectorProfileType.Rectangular, connector.Shape);
            // Millimetre sizes are converted to feet by dividing by 304.8, so 600 mm gives about
            // 1.9685.
            Assert.Equal(600 / 304.8, connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM).AsDouble(), 6);
            Assert.Equal(400 / 304.8, connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM).AsDouble(), 6);
            Assert.True(connector.Origin.IsAlmostEqualTo(new XYZ(300 / 304.8, 200 / 304.8, 1000 / 304.8)));

            var symbol = family.Symbols.Single();
            Assert.Equal("Lorberia", symbol.LookupParameter("Manufacturer").AsString());
            Assert.Equal(@"C:\Projects\unit.ahu", symbol.LookupParameter(Import2.LorberiaFileName).AsString());
            Assert.Equal("AHU-0042", symbol.LookupParameter(Import2.LorberiaCode).AsString());
            Assert.Equal(250, symbol.LookupParameter("Weight").AsDouble(), 6);
            Assert.Equal(0, symbol.LookupParameter("Service area").AsDouble());
            var instance = Assert.Single(project.Elements.OfType<FamilyInstance>());
            Assert.True(((LocationPoint)instance.Location).Point.IsAlmostEqualTo(new XYZ(1, 2, 0)));
            // After the sample is imported the scale factor is left at 0.001.
            Assert.Equal(0.001, CustomIndex.Jednotky);

            // The family is placed now, so a second import waits for the user's Yes to reload it;
            // no box answers here, so nothing is reloaded.
            var source = family.Source;
            Import("unit.ifc", uiapp);
            Assert.Same(source, family.Source);
        }

        [Fact]
        public void NestedItemsFollowTheirParentAndEveryUnitIsPlaced()
        {
            var uiapp = NewProject();
            uiapp.ActiveUIDocument.PlacementPoints.Add(new XYZ(1, 2, 0));
            var project = Import("mapped.ifc", uiapp);

            var families = project.Elements.OfType<Family>().ToList();
            Assert.Equal(new[] { "First AHU", "Second AHU" }, families.Select(f => f.Name).OrderBy(n => n));
            var placed = project.Elements.OfType<FamilyInstance>().ToList();
            Assert.Equal(new[] { "First AHU", "Second AHU" }, placed.Select(i => i.Symbol.FamilyName).OrderBy(n => n));
            Assert.All(placed, i => Assert.True(((LocationPoint)i.Location).Point.IsAlmostEqualTo(new XYZ(1, 2, 0))));

            // The model curve of the nested item must end at these points, placed according to its
            // parent.
            var line = Assert.Single(families[0].Source.Elements.OfType<ModelCurve>()).GeometryCurve;
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(19, 10, 0)), line.GetEndPoint(0).ToString());
            Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(18, 10, 0)), line.GetEndPoint(1).ToString());
            var connector = Assert.Single(families[0].Source.Elements.OfType<ConnectorElement>());
            Assert.Equal(3, connector.get_Parameter(BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES).AsInteger());
        }

        [Fact]
        public void FileWithoutFileNameHeaderCreatesNothing()
        {
            var uiapp = NewProject();
            var project = Import("rejected.ifc", uiapp);
            Assert.Empty(project.Elements);
            Assert.Single(uiapp.Application.Documents.OfType<Document>());
            // After a rejected file the factor reads 1, unlike the 0.001 left by the accepted
            // sample.
            Assert.Equal(1, CustomIndex.Jednotky);
        }

        [Fact]
        public void EntitiesAreReadFromTheirLines()
        {
            // The point readers scale by this factor; with 0.001, 3048000 reads as X = 10 and
            // 304800 as Z = 1, that is the written value divided by 304800.
            CustomIndex.Jednotky = 0.001;
            Assert.True(new IFCCARTESIANPOINT("#21= IFCCARTESIANPOINT((3048000.,0.,304800.));").Point.IsAlmostEqualTo(new XYZ(10, 0, 1)));
            // A point with two coordinates gets Z = 0.
            Assert.True(new IFCCARTESIANPOINT("#20= IFCCARTESIANPOINT((609600.,304800.));").Point.IsAlmostEqualTo(new XYZ(2, 1, 0)));
            Assert.True(new IFCDIRECTION("#11= IFCDIRECTION((0.,0.,1.));").Direction.IsAlmostEqualTo(XYZ.BasisZ));
            Assert.Equal(new[] { "#20", "#21" }, new IFCPOLYLINE("#24= IFCPOLYLINE((#20, #21));").IFCCARTESIANPOINT_1ST);
            var circle = new IFCCIRCLE("#35= IFCCIRCLE(#33,200.);");
            // The written value 200 is stored as 400.
            Assert.Equal(("#33", 400.0), (circle.IFCAXIS2PLACEMENT2D_1ST, circle.Radius_2));
            var trimmed = new IFCTRIMMEDCURVE("#36= IFCTRIMMEDCURVE(#35,(IFCPARAMETERVALUE(90.)),(IFCPARAMETERVALUE(270.)),.T.,.PARAMETER.);");
            Assert.Equal(("#35", 90.0, 270.0), (trimmed.IFCCIRCLE_1ST, trimmed.IFCPARAMETERVALUE_2, trimmed.IFCPARAMETERVALUE_3));
            Assert.Equal(new[] { "#37", "#38" }, new IFCCOMPOSITECURVE("#39= IFCCOMPOSITECURVE((#37,#38),.F.);").IFCCOMPOSITECURVESEGMENT_1ST);
            var unit = new IFCSIUNIT("#1= IFCSIUNIT(*,.LENGTHUNIT.,.MILLI.,.METRE.);");
            Assert.Equal((".LENGTHUNIT.", ".MILLI.", ".METRE."), (unit.X2, unit.X3, unit.X4));
            var type = new IFCUNITARYEQUIPMENTTYPE("#80= IFCUNITARYEQUIPMENTTYPE('g',#3,'AHU type',$,$,$,(#71,#72),'Sample AHU',$,.AIRHANDLER.);");
            Assert.Equal(("Sample AHU", ".AIRHANDLER."), (type.Name_8, type.Type_10));
            Assert.Equal(new[] { "#71", "#72" }, type.IFCREPRESENTATIONMAP_7ST);
            var byType = new IFCRELDEFINESBYTYPE("#81= IFCRELDEFINESBYTYPE('g',#3,$,$,(#76, #77),#80);");
            Assert.Equal(new[] { "#76", "#77" }, byType.IFCFLOWTERMINAL_5ST);
            Assert.Equal("#80", byType.IFCUNITARYEQUIPMENTTYPE_6ST);

            // The \X2\...\X0\ runs are IFC hexadecimal escapes for Unicode characters, here 00FD
            // for ý and 00ED for í.
            var label = new IFCPROPERTYSINGLEVALUE("#90= IFCPROPERTYSINGLEVALUE('V\\X2\\00FD\\X0\\robce',$,IFCLABEL('Mand\\X2\\00ED\\X0\\k'),$);");
            Assert.Equal(("Výrobce", "Mandík"), (label.ParameterName_1, label.ParameterValueAsString_3));
            Assert.Equal(250, new IFCPROPERTYSINGLEVALUE("#92= IFCPROPERTYSINGLEVALUE('Weight',$,IFCMASSMEASURE(250.),$);").ParameterValueAsMass_3, 6);

            var rectangular = new KONEKTOR("/*||(#26,'e1',600,400)*/");
            Assert.Equal(("#26", "e1", 600.0, 400.0), (rectangular.Objem_1, rectangular.Konektor_2ST, rectangular.Diameter_Width_numb_4, rectangular.Height_numb_5));
            var round = new KONEKTOR("/*||(#41,'i1',250,1.5,'120')*/");
            // The quoted '120' is read as the number 120.
            Assert.Equal((250.0, 0.0, 1.5, 120.0), (round.Diameter_Width_numb_4, round.Height_numb_5, round.flow_9, round.pressure_10));
            var rendering = new IFCSURFACESTYLERENDERING("#61= IFCSURFACESTYLERENDERING(#60,$,IFCNORMALISEDRATIOMEASURE(0.65),$,$,$,IFCNORMALISEDRATIOMEASURE(0.25),IFCSPECULAREXPONENT(64.),.NOTDEFINED.);");
            // A $ argument gives Visibility_2 as 0, while the ratio arguments keep only the text
            // inside their IFCNORMALISEDRATIOMEASURE wrapper.
            Assert.Equal((0.0, "0.65", "0.25"), (rendering.Visibility_2, rendering.Nothing_3, rendering.Nothing_7));
            // Splits only at the top level, drops the quotes of strings and keeps the inside of a
            // nested list as one argument without its outer parentheses.
            Assert.Equal(new[] { "a", "#3", "x,(#1,#2)", "b" }, IfcArguments.Split("#9= IFCX('a',#3,('x',(#1,#2)),'b');"));

            var electric = new KONEKTOR("/*||(#56,'ep1',3,400,16,'CYKY 5x2,5','C16')*/");
            Assert.Equal((3.0, 400.0, 16.0, "CYKY 5x2,5", "C16"), (electric.faze_numb_4, electric.voltage_numb_5, electric.amp_numb_6, electric.cable_7, electric.jisteni_8));
        }

        [Fact]
        public void ProfileCurvesBecomeLinesAndArcs()
        {
            // With a factor of 1 the profile coordinates are used unscaled.
            CustomIndex.Jednotky = 1;
            var app = new Application("2023", LanguageType.English_USA);
            var family = new Document(app, "Family1", true);
            var profile = new List<CurveCL>
            {
                new CurveCL(new List<XYZ> { new XYZ(0, 1, 0), new XYZ(0, -1, 0) }, null),
                new CurveCL(null, new PartCircle(XYZ.Zero, 2, 90, 270)),
            };
            using (var t = new Transaction(family, "Form"))
            {
                t.Start();
                var id = Helper.Create(family, new List<XYZ> { XYZ.BasisZ, XYZ.BasisX }, null, XYZ.BasisZ, 1, XYZ.Zero, null, null, 0, 0, null, null, profile, null, false, 0);
                var sweep = (Sweep)family.GetElement(id);
                var curves = sweep.ProfileSketch.Profile.Cast<CurveArray>().Single().Cast<Curve>().ToList();
                Assert.IsType<Line>(curves[0]);
                var arc = Assert.IsType<Arc>(curves[1]);
                // The PartCircle value 2 gives an arc radius of 1/304.8, and a length of 1 gives a
                // path of 1000/304.8 feet.
                Assert.Equal(1 / 304.8, arc.Radius, 9);
                Assert.Equal(1000 / 304.8, sweep.Path.Cast<Curve>().Single().Length, 9);

                // Along +Y, a square lying across the path keeps its size.
                var square = new List<XYZ> { new XYZ(0, 1, 0), new XYZ(2, 1, 0), new XYZ(2, 1, 2), new XYZ(0, 1, 2) };
                var alongY = (Sweep)family.GetElement(Helper.Create(family, new List<XYZ> { XYZ.BasisY, XYZ.BasisX }, null, XYZ.BasisY, 1, XYZ.Zero, null, null, 0, 0, square, null, null, null, false, 0));
                Assert.All(alongY.ProfileSketch.Profile.Cast<CurveArray>().Single().Cast<Curve>(), c => Assert.Equal(2, c.Length, 9));
                // The volume is the profile area times the path length: 2 × 2 = 4, times
                // 1000/304.8.
                Assert.Equal(4, alongY.Solid.Volume / (1000 / 304.8), 9);
                t.Commit();
            }
        }

        [Fact]
        public void TransformsMovePointsIntoTheMappedBasis()
        {
            // A pure translation by (0,0,5) moves (1,0,0) to (1,0,5).
            var moved = (List<XYZ>)Call("ApplyTransform", new List<XYZ> { new XYZ(1, 0, 0) }, Transform.CreateTranslation(new XYZ(0, 0, 5)));
            Assert.True(moved.Single().IsAlmostEqualTo(new XYZ(1, 0, 5)));
            // The point is rebuilt from the given basis vectors: 1·(0,1,0) + 2·(−1,0,0) +
            // 3·(0,0,1) = (−2,1,3).
            var turned = (XYZ)Call("TransformPoint", new XYZ(1, 2, 3), XYZ.BasisY, -XYZ.BasisX, XYZ.BasisZ);
            Assert.True(turned.IsAlmostEqualTo(new XYZ(-2, 1, 3)));
        }
    }
}
