/*
 * Turns a free-text parameter group name into a Revit BuiltInParameterGroup value. The name is
 * lowercased and then compared with a fixed table of labels, so matching ignores case but is
 * otherwise exact. Spacing, hyphens and slashes must match the label character for character. The
 * method keeps no state, so it can be called any number of times in any order. A name not in the
 * table does not raise an error; it resolves to the identity data group.
 */
using System;

namespace SydeNia
{
    static class Helper
    {
        /// <summary>
        /// Returns the group whose label equals the lowercased input. A null argument throws a
        /// NullReferenceException at the ToLower call, before any matching happens. Lowercasing
        /// uses the current culture's rules.
        /// </summary>
        public static Autodesk.Revit.DB.BuiltInParameterGroup GroupConverter(string skupina)
        {

            // Nothing is trimmed before matching, so surrounding whitespace changes the result.
            // For example, "Plumbing" lowercases to "plumbing" and returns PG_PLUMBING, while "
            // plumbing" with a leading space matches no label and falls to the default.
            switch (skupina.ToLower())
            {
                case "analytical alignment":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ANALYTICAL_ALIGNMENT;
                
                case "analytical model":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ANALYTICAL_MODEL;
                
                case "overall legend":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_OVERALL_LEGEND;
                
                case "plumbing":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_PLUMBING;

                case "green building properties":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_GREEN_BUILDING;
                
                case "electrical":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ELECTRICAL;
                
                // For compound labels, the text around the hyphen must match exactly, including
                // the single spaces on either side. "electrical-circuiting" with no spaces does
                // not match this case.
                case "electrical - circuiting":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ELECTRICAL_CIRCUITING;
                
                // The label here is "electrical - lightning", and only that exact text returns
                // PG_ELECTRICAL_LIGHTING. Any other spelling of this label reaches the default
                // branch.
                case "electrical - lightning":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ELECTRICAL_LIGHTING;
                
                case "electrical - loads":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ELECTRICAL_LOADS;
                
                case "energy analysis":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ENERGY_ANALYSIS;
                
                case "photometric":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_LIGHT_PHOTOMETRICS;

                case "phasing":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_PHASING;

                case "division geometry":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_DIVISION_GEOMETRY;

                case "graphics":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_GRAPHICS;

                // Several labels differ from the names of the enum members they return. Here
                // "layers" gives PG_REBAR_SYSTEM_LAYERS, and further down "set" gives
                // PG_COUPLER_ARRAY and "dimensions" gives PG_GEOMETRY.
                case "layers":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_REBAR_SYSTEM_LAYERS;

                case "identity data":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_IDENTITY_DATA;

                // "other" is the only label that returns INVALID rather than a PG_ member. An
                // unknown name does not produce INVALID; it goes to the default branch instead.
                case "other":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.INVALID;

                case "structural":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_STRUCTURAL;

                case "structural analysis":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_STRUCTURAL_ANALYSIS;

                case "materials and finishes":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_MATERIALS;

                case "mechanical":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_MECHANICAL;

                case "mechanical - flow":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW;

                case "mechanical - loads":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_MECHANICAL_LOADS;

                case "set":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_COUPLER_ARRAY;

                case "general":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_GENERAL;

                case "moments":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_MOMENTS;

                case "ifc parameters":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_IFC;

                case "fire protection":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_FIRE_PROTECTION;

                case "primary end":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_PRIMARY_END;

                case "dimensions":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_GEOMETRY;

                case "segments and fittings":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_SEGMENTS_FITTINGS;

                case "secondary end":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_SECONDARY_END;

                case "construction":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_CONSTRUCTION;

                case "forces":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_FORCES;

                case "text":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_TEXT;

                case "title text":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_TITLE;

                case "constraints":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_CONSTRAINTS;

                // The slash in this label must have a single space on each side to match.
                case "releases / member forces":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_RELEASES_MEMBER_FORCES;

                case "visibility":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_VISIBILITY;

                case "model properties":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES;

                case "analysis result":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_ANALYSIS_RESULTS;

                case "data":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_DATA;

                case "slab shape edit":
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_SLAB_SHAPE_EDIT;

                // Every unmatched input ends here, including the empty string. The result is
                // PG_IDENTITY_DATA, the same value the "identity data" case returns. A caller
                // therefore cannot tell an unrecognised name from an explicit request for identity
                // data.
                default:
                    return Autodesk.Revit.DB.BuiltInParameterGroup.PG_IDENTITY_DATA;

            }
        }
    }
}
