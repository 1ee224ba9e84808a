/*
 * Lowercases the incoming name once and matches it against fixed lowercase labels in a single
 * switch, so the whole lookup is one pass with no shared state and no required call order. Most
 * labels echo the group's own name, but a few map to differently named identifiers, and an
 * unmatched label produces a value rather than an error.
 */
using System;
using Autodesk.Revit.DB;

namespace SydeNia
{
    internal static partial class Helper
    {
        /// <summary>
        /// A null name throws when ToLower is called on it; any other string, including an empty
        /// one, yields a result.
        /// </summary>
        public static ForgeTypeId GroupConverter(string skupina)
        {
            // Every case label is lowercase, so "Identity Data" becomes "identity data" and
            // matches. Spaces are not trimmed, so " general" finds no case and drops to the
            // default.
            switch (skupina.ToLower())
            {
                case "analytical alignment":
                    return GroupTypeId.AnalyticalAlignment;
                case "analytical model":
                    return GroupTypeId.AnalyticalModel;
                case "overall legend":
                    return GroupTypeId.OverallLegend;
                case "plumbing":
                    return GroupTypeId.Plumbing;
                case "green building properties":
                    return GroupTypeId.GreenBuilding;
                case "electrical":
                    return GroupTypeId.Electrical;
                case "electrical - circuiting":
                    return GroupTypeId.ElectricalCircuiting;
                // The input must use this exact spelling, "lightning", to reach the electrical
                // lighting group; "electrical - lighting" has no case and gets identity data
                // instead.
                case "electrical - lightning":
                    return GroupTypeId.ElectricalLighting;
                case "electrical - loads":
                    return GroupTypeId.ElectricalLoads;
                case "energy analysis":
                    return GroupTypeId.EnergyAnalysis;
                case "photometric":
                    return GroupTypeId.LightPhotometrics;
                case "phasing":
                    return GroupTypeId.Phasing;
                case "division geometry":
                    return GroupTypeId.DivisionGeometry;
                case "graphics":
                    return GroupTypeId.Graphics;
                // Here the label and the identifier differ. "layers" gives the rebar system layers
                // group, "set" gives CouplerArray, and "dimensions" gives Geometry.
                case "layers":
                    return GroupTypeId.RebarSystemLayers;
                case "identity data":
                    return GroupTypeId.IdentityData;
                // This is the only branch that returns null, so callers cannot assume the result
                // is non-null.
                case "other":
                    return null;
                case "structural":
                    return GroupTypeId.Structural;
                case "structural analysis":
                    return GroupTypeId.StructuralAnalysis;
                case "materials and finishes":
                    return GroupTypeId.Materials;
                case "mechanical":
                    return GroupTypeId.Mechanical;
                case "mechanical - flow":
                    return GroupTypeId.MechanicalAirflow;
                case "mechanical - loads":
                    return GroupTypeId.MechanicalLoads;
                case "set":
                    return GroupTypeId.CouplerArray;
                case "general":
                    return GroupTypeId.General;
                case "moments":
                    return GroupTypeId.Moments;
                case "ifc parameters":
                    return GroupTypeId.Ifc;
                case "fire protection":
                    return GroupTypeId.FireProtection;
                case "primary end":
                    return GroupTypeId.PrimaryEnd;
                case "dimensions":
                    return GroupTypeId.Geometry;
                case "segments and fittings":
                    return GroupTypeId.SegmentsFittings;
                case "secondary end":
                    return GroupTypeId.SecondaryEnd;
                case "construction":
                    return GroupTypeId.Construction;
                case "forces":
                    return GroupTypeId.Forces;
                case "text":
                    return GroupTypeId.Text;
                case "title text":
                    return GroupTypeId.Title;
                case "constraints":
                    return GroupTypeId.Constraints;
                case "releases / member forces":
                    return GroupTypeId.ReleasesMemberForces;
                case "visibility":
                    return GroupTypeId.Visibility;
                case "model properties":
                    return GroupTypeId.AdskModelProperties;
                case "analysis result":
                    return GroupTypeId.AnalysisResults;
                case "data":
                    return GroupTypeId.Data;
                case "slab shape edit":
                    return GroupTypeId.SlabShapeEdit;

                // The default branch also catches empty and misspelled names and reports nothing.
                // Such input gives the same group as an explicit "identity data", so a typo puts
                // the parameter there without any warning.
                default:
                    return GroupTypeId.IdentityData;
            }
        }
    }
}
