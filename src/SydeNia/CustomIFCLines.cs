/*
 * Turns single lines of IFC text into objects for tapered and revolved solids, 2D and axis
 * placements and polylines. Each constructor cuts its line between delimiter positions found by
 * CustomIndexOf. It keeps the entity's own reference in Kod and the references of its arguments as
 * strings whose property names end in ST. Every matching object-typed property starts as null, so
 * turning those references into parsed objects is left to code that can match them by Kod. Numbers
 * are read with the invariant culture. No constructor checks the entity name in the line, so the
 * caller has to pass a line of the matching type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    /// <summary>
    /// Holds one tapered extrusion with five arguments: a start profile, a placement, a direction,
    /// a length and an end profile.
    /// </summary>
    internal class IFCEXTRUDEDAREASOLIDTAPERED
    {
        public string? Kod { get; set; }
        public string? IFCName { get; set; }
        public string? IFCCIRCLEPROFILEDEF_1ST { get; set; }
        public IFCCIRCLEPROFILEDEF? IFCCIRCLEPROFILEDEF_1 { get; set; }
        public string? IFCARBITRARYCLOSEDPROFILEDEF_1ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF? IFCARBITRARYCLOSEDPROFILEDEF_1 { get; set; }
        public string? IFCAXIS2PLACEMENT3D_2ST { get; set; }
        public IFCAXIS2PLACEMENT3D? IFCAXIS2PLACEMENT3D_2 { get; set; }
        public string? IFCDIRECTION_3ST { get; set; }
        public IFCDIRECTION? IFCDIRECTION_3 { get; set; }
        public double delka_4 { get; set; }
        public string? IFCCIRCLEPROFILEDEF_5ST { get; set; }
        public IFCCIRCLEPROFILEDEF? IFCCIRCLEPROFILEDEF_5 { get; set; }
        public string? IFCARBITRARYCLOSEDPROFILEDEF_5ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF? IFCARBITRARYCLOSEDPROFILEDEF_5 { get; set; }

        public IFCEXTRUDEDAREASOLIDTAPERED(string line)
        {
            IFCName = "IFCEXTRUDEDAREASOLIDTAPERED";
            // Kod runs from the '#' up to, but not including, the '=', so for "#12=IFC...(...)" it
            // is "#12".
            Kod = line.Substring(line.CustomIndexOf('#', 1), line.CustomIndexOf('=', 1) - line.CustomIndexOf('#', 1)).Trim();

            // The first argument lies between the opening parenthesis and the first comma, for
            // example "#10" in "#12=IFCEXTRUDEDAREASOLIDTAPERED(#10,#11,#9,250.,#13);".
            IFCCIRCLEPROFILEDEF_1ST = line.Substring(line.CustomIndexOf('(', 1) + 1, line.CustomIndexOf(',', 1) - line.CustomIndexOf('(', 1) - 1).Trim();
            IFCCIRCLEPROFILEDEF_1 = null;

            // The same argument text is stored again under the arbitrary-profile name, because the
            // slot may refer to either profile kind and only a lookup by reference can tell which.
            IFCARBITRARYCLOSEDPROFILEDEF_1ST = line.Substring(line.CustomIndexOf('(', 1) + 1, line.CustomIndexOf(',', 1) - line.CustomIndexOf('(', 1) - 1).Trim();
            IFCARBITRARYCLOSEDPROFILEDEF_1 = null;

            // The placement and direction references lie between the first and second, and the
            // second and third commas.
            IFCAXIS2PLACEMENT3D_2ST = line.Substring(line.CustomIndexOf(',', 1) + 1, line.CustomIndexOf(',', 2) - line.CustomIndexOf(',', 1) - 1).Trim();
            IFCAXIS2PLACEMENT3D_2 = null;

            IFCDIRECTION_3ST = line.Substring(line.CustomIndexOf(',', 2) + 1, line.CustomIndexOf(',', 3) - line.CustomIndexOf(',', 2) - 1).Trim();
            IFCDIRECTION_3 = null;

            double delka;
            // If the text is not a number, TryParse leaves delka at 0, so the length silently
            // becomes 0. Because the invariant culture is used, "250." reads as 250 on any
            // machine.
            double.TryParse(line.Substring(line.CustomIndexOf(',', 3) + 1, line.CustomIndexOf(',', 4) - line.CustomIndexOf(',', 3) - 1).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out delka);
            delka_4 = delka;

            // The end profile runs from the fourth comma to the first ')', so the ';' after it is
            // not included. As with the start profile, the text is stored under both profile
            // kinds.
            IFCCIRCLEPROFILEDEF_5ST = line.Substring(line.CustomIndexOf(',', 4) + 1, line.CustomIndexOf(')', 1) - line.CustomIndexOf(',', 4) - 1).Trim();
            IFCCIRCLEPROFILEDEF_5 = null;

            IFCARBITRARYCLOSEDPROFILEDEF_5ST = line.Substring(line.CustomIndexOf(',', 4) + 1, line.CustomIndexOf(')', 1) - line.CustomIndexOf(',', 4) - 1).Trim();
            IFCARBITRARYCLOSEDPROFILEDEF_5 = null;
        }
    }
    //======================================================================
    internal class IFCREVOLVEDAREASOLID
    {
        public string? Kod { get; set; }
        public string? IFCName { get; set; }
        public string? IFCCIRCLEPROFILEDEF_1ST { get; set; }
        public IFCCIRCLEPROFILEDEF? IFCCIRCLEPROFILEDEF_1 { get; set; }
        public string? IFCARBITRARYCLOSEDPROFILEDEF_1ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF? IFCARBITRARYCLOSEDPROFILEDEF_1 { get; set; }
        public string? IFCAXIS2PLACEMENT3D_2ST { get; set; }
        public IFCAXIS2PLACEMENT3D? IFCAXIS2PLACEMENT3D_2 { get; set; }
        public string? IFCAXIS1PLACEMENT_3ST { get; set; }
        public IFCAXIS1PLACEMENT? IFCAXIS1PLACEMENT_3 { get; set; }
        public double uhel_4 { get; set; }

        /// <summary>
        /// The revolved solid has four arguments. For "#20=IFCREVOLVEDAREASOLID(#10,#11,#15,90.);"
        /// this gives the profile "#10", the placement "#11", the axis "#15" and the angle 90.
        /// </summary>
        public IFCREVOLVEDAREASOLID(string line)
        {
            IFCName = "IFCREVOLVEDAREASOLID";
            Kod = line.Substring(line.CustomIndexOf('#', 1), line.CustomIndexOf('=', 1) - line.CustomIndexOf('#', 1)).Trim();

            IFCCIRCLEPROFILEDEF_1ST = line.Substring(line.CustomIndexOf('(', 1) + 1, line.CustomIndexOf(',', 1) - line.CustomIndexOf('(', 1) - 1).Trim();
            IFCCIRCLEPROFILEDEF_1 = null;

            IFCARBITRARYCLOSEDPROFILEDEF_1ST = line.Substring(line.CustomIndexOf('(', 1) + 1, line.CustomIndexOf(',', 1) - line.CustomIndexOf('(', 1) - 1).Trim();
            IFCARBITRARYCLOSEDPROFILEDEF_1 = null;

            IFCAXIS2PLACEMENT3D_2ST = line.Substring(line.CustomIndexOf(',', 1) + 1, line.CustomIndexOf(',', 2) - line.CustomIndexOf(',', 1) - 1).Trim();
            IFCAXIS2PLACEMENT3D_2 = null;

            IFCAXIS1PLACEMENT_3ST = line.Substring(line.CustomIndexOf(',', 2) + 1, line.CustomIndexOf(',', 3) - line.CustomIndexOf(',', 2) - 1).Trim();
            IFCAXIS1PLACEMENT_3 = null;

            double uhel;
            // The angle is the last argument, so it runs from the third comma to the first ')'.
            // Text that cannot be parsed gives an angle of 0.
            double.TryParse(line.Substring(line.CustomIndexOf(',', 3) + 1, line.CustomIndexOf(')', 1) - line.CustomIndexOf(',', 3) - 1).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out uhel);
            uhel_4 = uhel;
        }
    }
    //======================================================================
    internal class IFCREVOLVEDAREASOLIDTAPERED
    {
        public string? Kod { get; set; }
        public string? IFCName { get; set; }
        public string? IFCCIRCLEPROFILEDEF_1ST { get; set; }
        public IFCCIRCLEPROFILEDEF? IFCCIRCLEPROFILEDEF_1 { get; set; }
        public string? IFCARBITRARYCLOSEDPROFILEDEF_1ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF? IFCARBITRARYCLOSEDPROFILEDEF_1 { get; set; }
        public string? IFCAXIS2PLACEMENT3D_2ST { get; set; }
        public IFCAXIS2PLACEMENT3D? IFCAXIS2PLACEMENT3D_2 { get; set; }
        public string? IFCAXIS1PLACEMENT_3ST { get; set; }
        public IFCAXIS1PLACEMENT? IFCAXIS1PLACEMENT_3 { get; set; }
        public double uhel_4 { get; set; }
        public string? IFCCIRCLEPROFILEDEF_5ST { get; set; }
        public IFCCIRCLEPROFILEDEF? IFCCIRCLEPROFILEDEF_5 { get; set; }
        public string? IFCARBITRARYCLOSEDPROFILEDEF_5ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF? IFCARBITRARYCLOSEDPROFILEDEF_5 { get; set; }

        /// <summary>
        /// This parses the same way as the plain revolved solid, but the angle ends at the fourth
        /// comma and a fifth argument, the end profile, follows it.
        /// </summary>
        public IFCREVOLVEDAREASOLIDTAPERED(string line)
        {
            IFCName = "IFCREVOLVEDAREASOLIDTAPERED";
            Kod = line.Substring(line.CustomIndexOf('#', 1), line.CustomIndexOf('=', 1) - line.CustomIndexOf('#', 1)).Trim();

            IFCCIRCLEPROFILEDEF_1ST = line.Substring(line.CustomIndexOf('(', 1) + 1, line.CustomIndexOf(',', 1) - line.CustomIndexOf('(', 1) - 1).Trim();
            IFCCIRCLEPROFILEDEF_1 = null;

            IFCARBITRARYCLOSEDPROFILEDEF_1ST = line.Substring(line.CustomIndexOf('(', 1) + 1, line.CustomIndexOf(',', 1) - line.CustomIndexOf('(', 1) - 1).Trim();
            IFCARBITRARYCLOSEDPROFILEDEF_1 = null;

            IFCAXIS2PLACEMENT3D_2ST = line.Substring(line.CustomIndexOf(',', 1) + 1, line.CustomIndexOf(',', 2) - line.CustomIndexOf(',', 1) - 1).Trim();
            IFCAXIS2PLACEMENT3D_2 = null;

            IFCAXIS1PLACEMENT_3ST = line.Substring(line.CustomIndexOf(',', 2) + 1, line.CustomIndexOf(',', 3) - line.CustomIndexOf(',', 2) - 1).Trim();
            IFCAXIS1PLACEMENT_3 = null;

            double uhel;
            double.TryParse(line.Substring(line.CustomIndexOf(',', 3) + 1, line.CustomIndexOf(',', 4) - line.CustomIndexOf(',', 3) - 1).Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out uhel);
            uhel_4 = uhel;

            // The end profile reference is stored under both profile kinds, in the same way as the
            // start profile.
            IFCCIRCLEPROFILEDEF_5ST = line.Substring(line.CustomIndexOf(',', 4) + 1, line.CustomIndexOf(')', 1) - line.CustomIndexOf(',', 4) - 1).Trim();
            IFCCIRCLEPROFILEDEF_5 = null;

            IFCARBITRARYCLOSEDPROFILEDEF_5ST = line.Substring(line.CustomIndexOf(',', 4) + 1, line.CustomIndexOf(')', 1) - line.CustomIndexOf(',', 4) - 1).Trim();
            IFCARBITRARYCLOSEDPROFILEDEF_5 = null;
        }
    }
    //======================================================================
    internal class IFCAXIS2PLACEMENT2D
    {
        public string? Kod { get; set; }
        public string? IFCName { get; set; }
        public string? IFCCARTESIANPOINT_1ST { get; set; }
        public IFCCARTESIANPOINT? IFCCARTESIANPOINT_1 { get; set; }
        public string? IFCDIRECTION_2ST { get; set; }
        public IFCDIRECTION? IFCDIRECTION_2 { get; set; }

        /// <summary>
        /// For "#7=IFCAXIS2PLACEMENT2D(#5,#6);" the point reference is "#5", between '(' and the
        /// first comma, and the direction reference is "#6", between that comma and the first ')'.
        /// </summary>
        public IFCAXIS2PLACEMENT2D(string line)
        {
            IFCName = "IFCAXIS2PLACEMENT2D";
            Kod = line.Substring(line.CustomIndexOf('#', 1), line.CustomIndexOf('=', 1) - line.CustomIndexOf('#', 1)).Trim();

            IFCCARTESIANPOINT_1ST = line.Substring(line.CustomIndexOf('(', 1) + 1, line.CustomIndexOf(',', 1) - line.CustomIndexOf('(', 1) - 1).Trim();
            IFCCARTESIANPOINT_1 = null;

            IFCDIRECTION_2ST = line.Substring(line.CustomIndexOf(',', 1) + 1, line.CustomIndexOf(')', 1) - line.CustomIndexOf(',', 1) - 1).Trim();
            IFCDIRECTION_2 = null;
        }
    }
    //======================================================================
    internal class IFCAXIS1PLACEMENT
    {
        public string? Kod { get; set; }
        public string? IFCName { get; set; }
        public string? IFCCARTESIANPOINT_1ST { get; set; }
        public IFCCARTESIANPOINT? IFCCARTESIANPOINT_1 { get; set; }
        public string? IFCDIRECTION_2ST { get; set; }
        public IFCDIRECTION? IFCDIRECTION_2 { get; set; }

        /// <summary>
        /// This is cut with the same positions as the 2D placement: a point reference, then a
        /// direction reference up to the first ')'.
        /// </summary>
        public IFCAXIS1PLACEMENT(string line)
        {
            IFCName = "IFCAXIS1PLACEMENT";
            Kod = line.Substring(line.CustomIndexOf('#', 1), line.CustomIndexOf('=', 1) - line.CustomIndexOf('#', 1)).Trim();

            IFCCARTESIANPOINT_1ST = line.Substring(line.CustomIndexOf('(', 1) + 1, line.CustomIndexOf(',', 1) - line.CustomIndexOf('(', 1) - 1).Trim();
            IFCCARTESIANPOINT_1 = null;

            IFCDIRECTION_2ST = line.Substring(line.CustomIndexOf(',', 1) + 1, line.CustomIndexOf(')', 1) - line.CustomIndexOf(',', 1) - 1).Trim();
            IFCDIRECTION_2 = null;
        }
    }
    //======================================================================
    internal class IFCPOLYLINE
    {
        public string? Kod { get; set; }
        public string? IFCName { get; set; }
        public List<IFCCARTESIANPOINT>? IFCCARTESIANPOINT_1 { get; set; }
        public List<string>? IFCCARTESIANPOINT_1ST { get; set; }

        /// <summary>
        /// Stores the point references of a polyline. The list of points sits in a second, inner
        /// pair of parentheses.
        /// </summary>
        public IFCPOLYLINE(string line)
        {
            IFCName = "IFCPOLYLINE";
            Kod = line.Substring(line.CustomIndexOf('#', 1), line.CustomIndexOf('=', 1) - line.CustomIndexOf('#', 1)).Trim();

            int pocetPrvku = line.Count(a => a == ',');
            // The body runs from the second '(' to the first ')', so for
            // "#5=IFCPOLYLINE((#1,#2,#3));" it is "#1,#2,#3".
            string body = line.Substring(line.CustomIndexOf('(', 2) + 1, line.CustomIndexOf(')',1) - line.CustomIndexOf('(', 2) - 1).Trim();

            IFCCARTESIANPOINT_1ST = new List<string>();
            // If the body has several points, it is split on commas and each part is trimmed,
            // giving ["#1","#2","#3"]. A body without a comma is added whole as a single
            // reference.
            if (body.Contains(","))
            {
                IFCCARTESIANPOINT_1ST.AddRange(body.Split(',').Select(a => a.Trim()).ToList());
            }
            else
            {
                IFCCARTESIANPOINT_1ST.Add(body);
            }
            IFCCARTESIANPOINT_1 = null;         
        }
    }
}
