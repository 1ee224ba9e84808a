/*
 * Builds Revit family geometry for one mapped IFC item and, recursively, for the mapped items it
 * contains. The item's transformation operator gives a placement point and up to three axes. These
 * are combined with any parent frame and used to place each volume, polyline and circle whose code
 * appears in the item's representation list. Volumes are created, recorded in the shared id list
 * and then moved by the placement point. Lines and circles are built with their points already
 * turned and offset. Each nested mapped item receives this frame as its parent, so placements
 * build up down the tree, and an exception on one item is swallowed so the rest continue.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SydeNia
{
    internal static partial class Helper
    {
        /// <summary>
        /// Callers pass no parent for a top-level item. Only the ids of created volume elements are
        /// added to eid; the model lines and circles are not.
        /// </summary>
        private static void CreateGeometryAndTransform(IFCMAPPEDITEM imap, List<Helper.Volume> VolumeList, Document docFam, List<ElementId> eid,
                                                       List<KONEKTOR>List_KONEKTOR, 
                                                       List<IFCPOLYLINE> List_IFCPOLYLINE,
                                                       List<IFCCIRCLE> List_IFCCIRCLE,
                                                       List<IFCMAPPEDITEM> List_IFCMAPPEDITEM,
                                                       Autodesk.Revit.DB.Transform parent = null
                                                       )
        {
            // Codes of the geometry items this representation map refers to; each loop below keeps
            // only items whose code is in this list.
            List<string> obsah = imap.IFCREPRESENTATIONMAP_1.IFCSHAPEREPRESENTATION_2.IFCREPRESENTATIONMAP_4ST;
            XYZ point_IFCCARTESIANPOINT = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCCARTESIANPOINT_3.Point;
            Autodesk.Revit.DB.Transform t = Autodesk.Revit.DB.Transform.Identity;
            // Axes the operator leaves out keep their identity values, except Y, which follows
            // from Z and X, so a lone X direction still yields a full basis.
            bool t_exist = false;
            // t_exist records whether any axis was given, which switches volumes and circles from
            // their own stored orientation to this frame.
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_X != null)
            {
                t_exist = true;
                t.BasisX = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_X.Direction;
            }
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Y != null)
            {
                t_exist = true;
                t.BasisY = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Y.Direction;
            }
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Z != null)
            {
                t_exist = true; t.BasisZ = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Z.Direction;
            }
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Y == null)
            {
                // Y = Z × X keeps the basis right-handed; for example, X (0,1,0) with the default
                // Z (0,0,1) gives Y (-1,0,0).
                t.BasisY = t.BasisZ.CrossProduct(t.BasisX);
            }
            // A nested item lies in its parent's frame: the parent's axes turn its point and axes,
            // and the parent's point is added.
            if (parent != null)
            {
                // A parent with turned axes forces the framed path even when this item gives no
                // directions, while a parent that only translates leaves t_exist as it was.
                t_exist = t_exist || !parent.BasisX.IsAlmostEqualTo(XYZ.BasisX) || !parent.BasisZ.IsAlmostEqualTo(XYZ.BasisZ);
                // OfPoint applies both the parent's rotation and its origin, so the point ends up
                // in the parent's outer coordinates; the axes use OfVector, which ignores the
                // origin.
                point_IFCCARTESIANPOINT = parent.OfPoint(point_IFCCARTESIANPOINT);
                t.BasisX = parent.OfVector(t.BasisX);
                t.BasisY = parent.OfVector(t.BasisY);
                t.BasisZ = parent.OfVector(t.BasisZ);
            }
            // The connector returned for one volume is passed into the call for the next volume.
            Autodesk.Revit.DB.ConnectorElement conn = null;

            foreach (Helper.Volume a in VolumeList.Where(a => obsah.Contains(a.Item)))
            {
                try
                {
                    List<XYZ> basisList = new List<XYZ>();

                    basisList = a.Basis;

                    // With a frame, the volume is oriented by the frame's Z and X axes, in that
                    // order, instead of its stored basis.
                    if (t_exist)
                    {
                        basisList = new List<XYZ>();
                        basisList.Add(t.BasisZ);
                        basisList.Add(t.BasisX);
                    }

                    var el = Create(docFam, basisList, a.Line, a.Direction, a.Angle, a.Point, a.Point1, a.Point2, a.Diameter1, a.Diameter2, a.PointsB1, a.PointsB2, a.CurveList1, a.CurveList2, a.Color, a.Transparent);
                    eid.Add(el);
                    conn = CreateConnector(List_KONEKTOR, docFam, conn, a.Item, el);

                    // The placement point is used as a displacement from the origin to shift the
                    // element after it is created.
                    ElementTransformUtils.MoveElement(docFam, el, point_IFCCARTESIANPOINT);
                }
                catch (Exception)
                {

                }

            }//volume

            //typ_IFCPOLYLINE
            foreach (IFCPOLYLINE polyline in List_IFCPOLYLINE.Where(a => obsah.Contains(a.Kod)))
            {
                try
                {
                    // Two points give one line, and more points give one line per consecutive
                    // pair. Zero or one point draws nothing.
                    if (polyline.IFCCARTESIANPOINT_1.Count == 2)    
                    {
                        // Each point is turned into the frame by TransformPoint and then offset by
                        // the placement point.
                        var line = CreateModelLine(docFam, TransformPoint(polyline.IFCCARTESIANPOINT_1[0].Point, t.BasisX, t.BasisY, t.BasisZ) + point_IFCCARTESIANPOINT,
                            TransformPoint(polyline.IFCCARTESIANPOINT_1[1].Point, t.BasisX, t.BasisY, t.BasisZ) + point_IFCCARTESIANPOINT);
                        var elementId = line.Id;
                    }                        
                    else if (polyline.IFCCARTESIANPOINT_1.Count > 1)
                    {
                        for (int i = 0; i < polyline.IFCCARTESIANPOINT_1.Count - 1; i++)
                        {
                            var line = CreateModelLine(docFam, TransformPoint(polyline.IFCCARTESIANPOINT_1[i].Point, t.BasisX, t.BasisY, t.BasisZ) + point_IFCCARTESIANPOINT,
                                TransformPoint(polyline.IFCCARTESIANPOINT_1[i + 1].Point, t.BasisX, t.BasisY, t.BasisZ) + point_IFCCARTESIANPOINT);
                            var elementId = line.Id;

                        }
                    }
                }
                catch
                {

                }

            }//line
             //IFCCIRCLE
            foreach (IFCCIRCLE circleItem in List_IFCCIRCLE.Where(a => obsah.Contains(a.Kod)))
            {
                try
                {
                    // Circles without a placement are skipped.
                    if (circleItem.IFCAXIS2PLACEMENT3D_1!=null)
                    {
                        // With a frame, the circle's two direction arguments come from t's Z and Y
                        // axes and its centre is turned. Without one, the placement's own centre
                        // and directions are used and only offset.
                        if (t_exist)
                        {
                            var circle = CreateModelCircle(docFam, TransformPoint(circleItem.IFCAXIS2PLACEMENT3D_1.IFCCARTESIANPOINT_1.Point, t.BasisX, t.BasisY, t.BasisZ) + point_IFCCARTESIANPOINT,
                                t.BasisZ,
                                t.BasisY,
                                circleItem.Radius_2);
                            var elementId = circle.Id;
                        }
                        else
                        {
                            var circle = CreateModelCircle(docFam, circleItem.IFCAXIS2PLACEMENT3D_1.IFCCARTESIANPOINT_1.Point + point_IFCCARTESIANPOINT,
                circleItem.IFCAXIS2PLACEMENT3D_1.IFCDIRECTION_2.Direction,
                circleItem.IFCAXIS2PLACEMENT3D_1.IFCDIRECTION_3.Direction,
                circleItem.Radius_2);
                            var elementId = circle.Id;

                        }


                    }
                }
                catch
                {

                }

            }//circle
             //IFCMAPPEDITEM in IFCMAPPEDITEM
            foreach (IFCMAPPEDITEM mappedItem in List_IFCMAPPEDITEM.Where(a => obsah.Contains(a.Kod)))
            {
                // Nested items are placed with their own operator inside this item's frame, its
                // point and axes.
                t.Origin = point_IFCCARTESIANPOINT;
                // t now holds this item's point as its origin, so the child's OfPoint and OfVector
                // calls combine both frames.
                CreateGeometryAndTransform(mappedItem, VolumeList, docFam, eid, List_KONEKTOR, List_IFCPOLYLINE, List_IFCCIRCLE, List_IFCMAPPEDITEM, t);
            }//mapped item

        }

        /// <summary>
        /// Maps every point through t, applying both rotation and origin, into a new list.
        /// </summary>
        private static List<XYZ> ApplyTransform(List<XYZ> polygon, Transform t)
        {
            List<XYZ> newp = new List<XYZ>();
            foreach (var item in polygon)
            {
                newp.Add(t.OfPoint(item));
            }
            return newp;
        }
        private static XYZ ApplyTransform(XYZ point, Transform t)
        {
            return t.OfPoint(point);
        }

        /// <summary>
        /// Rotates a local point into the frame given by three axes, with no translation:
        /// point.X·dir1 + point.Y·dir2 + point.Z·dir3. For example, (1,2,0) with dir1 (0,1,0) and
        /// dir2 (-1,0,0) gives (-2,1,0).
        /// </summary>
        private static XYZ TransformPoint(XYZ point, XYZ dir1, XYZ dir2, XYZ dir3)
        {
            XYZ a = new XYZ(point.X * dir1.X, point.X * dir1.Y, point.X * dir1.Z);
            XYZ b = new XYZ(point.Y * dir2.X, point.Y * dir2.Y, point.Y * dir2.Z);
            XYZ c = new XYZ(point.Z * dir3.X, point.Z * dir3.Y, point.Z * dir3.Z);
            return a + b + c;
        }


    }
}
