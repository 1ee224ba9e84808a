/*
 * Creates duct, pipe and electrical connectors in a Revit family document from KONEKTOR records
 * that match one item code. For each matching record, CreateConnector reads the planar faces of
 * one element's solid, picks a face by the record's height, and branches on the leading two
 * characters of Konektor_2ST to choose the connector kind, system type, profile and parameter
 * codes. Sizes arrive in millimetres and are divided by 304.8 to get Revit's internal feet, while
 * flow, pressure and voltage go through UnitUtils. Each duct connector also gets its domain
 * parameter linked to a family parameter named after its prefix. Every call here modifies docFam,
 * so the caller must have a transaction open on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;

namespace SydeNia
{
    static partial class Helper
    {
       /// <summary>
       /// Scans List_KONEKTOR for records whose Objem_1 equals citem and adds one connector per
       /// matching record to docFam, placed on a face of the element elId. The element's first
       /// geometry object must be a Solid with planar faces, and there must be at least two of them
       /// when a matching record has a positive height. The cel argument is handed back as
       /// received, so the created connectors are reached only through docFam.
       /// </summary>
       private static ConnectorElement CreateConnector(List<KONEKTOR> List_KONEKTOR, Document docFam, ConnectorElement cel, string citem, ElementId elId) {
            // There is no early exit. If several records share the same Objem_1, each one creates
            // its own connector. Records of the same kind end up on the same face reference,
            // because the face choice depends only on the height.
            foreach (KONEKTOR item1 in List_KONEKTOR)
            {
                // String == in C# is an ordinal, case-sensitive comparison, so citem must match
                // Objem_1 exactly, including letter case and spacing.
                if (citem == item1.Objem_1)
                {
                    // connector is reset for every matching record. If Konektor_2ST matches none of
                    // the prefixes below, nothing is created for that record.
                    ConnectorElement connector = null;
                    // ComputeReferences must be true. Without it the faces come back with no
                    // Reference, and the Create*Connector calls below would have nothing to attach
                    // the connector to.
                    Options opt = new Options()
                    {
                        ComputeReferences = true
                    };

                    // Only the first geometry object of the element is inspected, and it is read
                    // twice: once for the Solid test and once for its faces. If that object is not
                    // a Solid, the list is null. Non-planar faces, such as cylindrical ones, are
                    // filtered out, so the indices used below count planar faces only, in the
                    // solid's own face order.
                    List<PlanarFace> List_all_planarFace = docFam.GetElement(elId).get_Geometry(opt).First()
                        as Solid == null ? null :
                        (docFam.GetElement(elId).get_Geometry(opt).First() as Solid).Faces
                            .OfType<PlanarFace>().ToList();

                    // A fresh snapshot of the family's parameters is built for every matching
                    // record. It is used to find the parameters named E1, E2, I1, I2, M1 and Cable
                    // type by their exact definition names.
                    List<FamilyParameter> List_FamilyParameters = docFam.FamilyManager.Parameters
                        .Cast<FamilyParameter>().ToList();

                    Reference re;
                    // A positive height selects a rectangular duct connector on the second planar
                    // face. A height of zero or less routes the record to the round duct, pipe and
                    // electrical branch. Only duct prefixes are handled on the rectangular side,
                    // so a pipe or electrical prefix with a positive height creates nothing.
                    if (item1.Height_numb_5 > 0)
                    {
                        // Index 1 is the second planar face, which needs the list to hold two or
                        // more planar faces.
                        re = List_all_planarFace.ElementAt(1).Reference;
                        // StartsWith lets any characters follow the two-letter code, so "e1a" is
                        // handled like "e1". The codes tested in each chain are distinct
                        // two-character prefixes, so at most one branch runs for a record.
                        if (item1.Konektor_2ST.StartsWith("e1"))
                        {
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.SupplyAir,
                                ConnectorProfileType.Rectangular, re);
                            // Millimetres become feet. For example, a 500 mm width becomes 500 /
                            // 304.8 ≈ 1.640 ft, and a 300 mm height becomes 300 / 304.8 ≈ 0.984
                            // ft.
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM).Set(item1.Height_numb_5 / 304.8);
                            // The rectangular branches write direction code 1 for e1 and e2 and
                            // code 3 for i1, i2 and m1.
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIRECTION_PARAM).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(1);
                            // Ties the connector's domain parameter to the family parameter E1, so
                            // its value follows that family parameter. The lookup matches on the
                            // exact name "E1", case included.
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "E1")));
                        }
                        else if (item1.Konektor_2ST.StartsWith("e2"))
                        {
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.SupplyAir,
                                ConnectorProfileType.Rectangular, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM).Set(item1.Height_numb_5 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIRECTION_PARAM).Set(1);
                            // Unlike rectangular e1, e2 writes connector type and shape codes 2
                            // and 2 instead of 1 and 1. It also sets a flow direction code, which
                            // e1 leaves untouched.
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "E2")));
                        }
                        else if (item1.Konektor_2ST.StartsWith("i1"))
                        {
                            // i1, i2 and m1 use ReturnAir. Rectangular i1 and m1 write identical
                            // codes (direction 3, type 2, shape 1, flow 1) and differ only in the
                            // family parameter the domain is linked to.
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir,
                                ConnectorProfileType.Rectangular, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM).Set(item1.Height_numb_5 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIRECTION_PARAM).Set(3);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "I1")));
                        }
                        else if (item1.Konektor_2ST.StartsWith("i2"))
                        {
                            // Rectangular i2 differs from i1 by connector type code 1 and flow
                            // direction code 2.
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir,
                                ConnectorProfileType.Rectangular, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM).Set(item1.Height_numb_5 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIRECTION_PARAM).Set(3);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM).Set(2);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "I2")));
                        }
                        else if (item1.Konektor_2ST.StartsWith("m1"))
                        {
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir,
                                ConnectorProfileType.Rectangular, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM).Set(item1.Height_numb_5 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIRECTION_PARAM).Set(3);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "M1")));
                        }
                    }
                    else
                    {
                        // Round duct, pipe and electrical connectors all go on the last planar
                        // face in the list.
                        re = List_all_planarFace.LastOrDefault().Reference;
                        // This chain adds the pipe codes h1, h2, c1, c2 and cd and the electrical
                        // code ep to the duct codes. Any other prefix leaves connector null, and
                        // nothing is created for that record.
                        if (item1.Konektor_2ST.StartsWith("e1"))
                        {
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.SupplyAir,
                                ConnectorProfileType.Round, re);
                            // Round profiles set only a diameter, converted the same way: 160 mm
                            // becomes 160 / 304.8 ≈ 0.525 ft.
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIRECTION_PARAM).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "E1")));

                        }
                        else if (item1.Konektor_2ST.StartsWith("e2"))
                        {
                            // Round e2 writes type 2, shape 2 and flow 1, and sets no direction
                            // code.
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.SupplyAir,
                                ConnectorProfileType.Round, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "E2")));
                        }
                        else if (item1.Konektor_2ST.StartsWith("i1"))
                        {
                            // Round i1 writes type 3, shape 1 and flow 1. Round i2 differs from it
                            // by shape 2 and flow 2.
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir,
                                ConnectorProfileType.Round, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(3);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "I1")));
                        }
                        else if (item1.Konektor_2ST.StartsWith("i2"))
                        {
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir,
                                ConnectorProfileType.Round, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(3);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM).Set(2);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "I2")));
                        }
                        else if (item1.Konektor_2ST.StartsWith("m1"))
                        {
                            // Round m1 differs from round i1 only by flow direction code 2 and by
                            // linking to M1 instead of I1.
                            connector = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir,
                                ConnectorProfileType.Round, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_CONNECTOR_TYPE).Set(3);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_SHAPE).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_FLOW_DIRECTION_PARAM).Set(2);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(
                                connector.get_Parameter(BuiltInParameter.RBS_DUCT_CONNECTOR_DOMAIN_PARAM),
                                List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "M1")));
                        }
                        else if (item1.Konektor_2ST.StartsWith("h1"))
                        {
                            // h1 and c1 build identical SupplyHydronic connectors with profile
                            // code 1, and h2 and c2 build identical ReturnHydronic connectors with
                            // profile code 2. Pipe connectors get no domain link to a family
                            // parameter.
                            connector = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.SupplyHydronic, re);
                            // Pipe diameters use the same millimetre-to-feet division; 25 mm
                            // becomes about 0.082 ft.
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_PROFILE_PARAM).Set(1);
                            // double.MinValue marks a missing flow, which is written as 0. Any
                            // other value is treated as cubic metres per hour and converted to
                            // internal units; 3.6 m³/h is 0.001 m³/s, or about 0.0353 ft³/s.
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_PARAM).Set(item1.flow_9
                                    == double.MinValue ? 0
                                    : UnitUtils.ConvertToInternalUnits(item1.flow_9,
                                        UnitTypeId.CubicMetersPerHour));

                            // A missing pressure, marked by double.MinValue, leaves both the
                            // pressure drop option and the drop value untouched. Otherwise option
                            // code 4 is written first, and then the kilopascal value converted to
                            // internal units.
                            if (item1.pressure_10 != double.MinValue)
                            {
                                connector.get_Parameter(BuiltInParameter.RBS_PRESSURE_DROP_OPTION_PARAMETER).Set(4);
                                connector.get_Parameter(BuiltInParameter.RBS_PIPE_PRESSURE_DROP_PARAM).Set(
                                    UnitUtils.ConvertToInternalUnits(item1.pressure_10,
                                        UnitTypeId.Kilopascals));
                            }

                        }
                        else if (item1.Konektor_2ST.StartsWith("h2"))
                        {
                            // h2 mirrors h1 in ReturnHydronic with profile code 2, and keeps the
                            // same flow and pressure handling.
                            connector = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.ReturnHydronic, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_PROFILE_PARAM).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_PARAM).Set(item1.flow_9
                                    == double.MinValue ? 0
                                    : UnitUtils.ConvertToInternalUnits(item1.flow_9,
                                        UnitTypeId.CubicMetersPerHour));
                            if (item1.pressure_10 != double.MinValue)
                            {
                                connector.get_Parameter(BuiltInParameter.RBS_PRESSURE_DROP_OPTION_PARAMETER).Set(4);
                                connector.get_Parameter(BuiltInParameter.RBS_PIPE_PRESSURE_DROP_PARAM).Set(
                                    UnitUtils.ConvertToInternalUnits(item1.pressure_10,
                                        UnitTypeId.Kilopascals));
                            }
                        }
                        else if (item1.Konektor_2ST.StartsWith("c1"))
                        {
                            // c1 repeats h1 exactly, using the same system type, codes, flow and
                            // pressure handling.
                            connector = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.SupplyHydronic, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_PROFILE_PARAM).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_PARAM).Set(item1.flow_9
                                        == double.MinValue ? 0
                                        : UnitUtils.ConvertToInternalUnits(item1.flow_9,
                                            UnitTypeId.CubicMetersPerHour));

                            if (item1.pressure_10 != double.MinValue)
                            {
                                connector.get_Parameter(BuiltInParameter.RBS_PRESSURE_DROP_OPTION_PARAMETER).Set(4);
                                connector.get_Parameter(BuiltInParameter.RBS_PIPE_PRESSURE_DROP_PARAM).Set(
                                    UnitUtils.ConvertToInternalUnits(item1.pressure_10,
                                        UnitTypeId.Kilopascals));
                            }
                        }
                        else if (item1.Konektor_2ST.StartsWith("c2"))
                        {
                            // c2 repeats h2 exactly.
                            connector = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.ReturnHydronic, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_PROFILE_PARAM).Set(2);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_PARAM).Set(item1.flow_9
                                     == double.MinValue ? 0
                                     : UnitUtils.ConvertToInternalUnits(item1.flow_9,
                                         UnitTypeId.CubicMetersPerHour));
                            if (item1.pressure_10 != double.MinValue)
                            {
                                connector.get_Parameter(BuiltInParameter.RBS_PRESSURE_DROP_OPTION_PARAMETER).Set(4);
                                connector.get_Parameter(BuiltInParameter.RBS_PIPE_PRESSURE_DROP_PARAM).Set(
                                    UnitUtils.ConvertToInternalUnits(item1.pressure_10,
                                        UnitTypeId.Kilopascals));
                            }

                        }
                        else if (item1.Konektor_2ST.StartsWith("cd"))
                        {
                            // cd creates a Sanitary pipe connector with only a diameter, flow
                            // direction code 1 and profile code 2. No flow or pressure is written
                            // even when the record carries them.
                            connector = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.Sanitary, re);
                            connector.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DIAMETER_PARAM).Set(item1.Diameter_Width_numb_4 / 304.8);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_FLOW_DIRECTION_PARAM).Set(1);
                            connector.get_Parameter(BuiltInParameter.RBS_PIPE_CONNECTOR_PROFILE_PARAM).Set(2);
                        }
                        else if (item1.Konektor_2ST.StartsWith("ep"))
                        {
                            // ep creates a PowerBalanced electrical connector on the same last
                            // planar face. The diameter field of the record is not used here.
                            connector = ConnectorElement.CreateElectricalConnector(docFam, ElectricalSystemType.PowerBalanced,
                                re);
                            // The pole count is the record's phase count, 1 or 3.
                            connector.get_Parameter(BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES).Set((int)item1.faze_numb_4);
                            // FamilyManager.Set writes "Cable type" for the family's current type,
                            // not on the connector. It therefore holds the cable_7 of the last ep
                            // record processed.
                            docFam.FamilyManager.Set(List_FamilyParameters.FirstOrDefault(a => (a.Definition.Name == "Cable type")), item1.cable_7);
                            // The record's voltage is taken in volts and converted to Revit's
                            // internal electrical potential unit before it is stored.
                            connector.get_Parameter(BuiltInParameter.RBS_ELEC_VOLTAGE).Set(
                                UnitUtils.ConvertToInternalUnits(item1.voltage_numb_5, UnitTypeId.Volts));

                            // The phase parameter receives the same faze_numb_4 value as the pole
                            // count, so a record with 3 phases gives 3 poles and a phase value of
                            // 3.
                            connector.get_Parameter(BuiltInParameter.RBS_ELEC_PHASE).Set(item1.faze_numb_4);
                        }
                    }
                }
            }
            // The created connectors are not returned; the result is whatever cel was passed in.
            return cel;
        }
    }
}
