/*
 * Places the geometry of one mapped item in a family document. It reads the item's origin point
 * and any axis directions it gives, then builds solids, model lines and circles for each volume,
 * polyline and circle whose code is listed in the item's representation map, and calls itself for
 * nested mapped items, handing them its own frame. Solids are created first and then moved by the
 * origin point, while lines and circles have the point added to their coordinates directly. Ids of
 * created solids are collected in the shared eid list, and one connector element is passed from
 * each CreateConnector call to the next.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace SydeNia
{ 
    internal static partial class Helper
    {
        #region TransformVektoru

        /// <summary>
        /// Runs each point through the transform and returns them in a new list, leaving the input
        /// list unchanged.
        /// </summary>
        private static List<XYZ> ApplyTransform(List<XYZ> polygon, Transform t)
        {
            List<XYZ> points = new List<XYZ>();
            foreach (XYZ p in polygon)
            {
                points.Add(t.OfPoint(p));
            }
            return points;
        }        

        private static XYZ ApplyTransform(XYZ point, Transform t)
        {
            return t.OfPoint(point);
        }

        /// <summary>
        /// Combines the three axis vectors weighted by the point's X, Y and Z but adds no origin,
        /// so callers add the translation themselves. For example, (1,2,0) with dir1 = (0,1,0) and
        /// dir2 = (-1,0,0) gives (0,1,0) + (-2,0,0) = (-2,1,0), a quarter turn about Z.
        /// </summary>
        private static XYZ TransformPoint(XYZ point, XYZ dir1, XYZ dir2, XYZ dir3)
        {
            XYZ x = new XYZ(point.X * dir1.X, point.X * dir1.Y, point.X * dir1.Z);
            XYZ y = new XYZ(point.Y * dir2.X, point.Y * dir2.Y, point.Y * dir2.Z);
            XYZ z = new XYZ(point.Z * dir3.X, point.Z * dir3.Y, point.Z * dir3.Z);
            return x + y + z;
        }
        #endregion //TransformVektoru

        #region CreateGeometry       

        private static void CreateGeometryAndTransform(IFCMAPPEDITEM imap, List<Volume> VolumeList, Document docFam, List<ElementId> eid, List<KONEKTOR> List_KONEKTOR, List<IFCPOLYLINE> List_IFCPOLYLINE, List<IFCCIRCLE> List_IFCCIRCLE, List<IFCMAPPEDITEM> List_IFCMAPPEDITEM, Transform parent = null)
        {
            List<string> obsah = imap.IFCREPRESENTATIONMAP_1.IFCSHAPEREPRESENTATION_2.IFCREPRESENTATIONMAP_4ST;
            XYZ bod = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCCARTESIANPOINT_3.Point;
            // Any basis vector the item does not supply stays the unit axis, except Y, which
            // follows from Z and X. rotation records whether at least one direction was given.
            Transform tran = Transform.Identity;
            bool rotation = false;
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_X != null)
            {
                rotation = true;
                tran.BasisX = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_X.Direction;
            }
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Y != null)
            {
                rotation = true;
                tran.BasisY = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Y.Direction;
            }
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Z != null)
            {
                rotation = true;
                tran.BasisZ = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Z.Direction;
            }
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Y == null)
            {
                tran.BasisY = tran.BasisZ.CrossProduct(tran.BasisX);
            }
            // A nested item lies in its parent's frame: the parent's axes turn its point and axes,
            // and the parent's point is added.
            if (parent != null)
            {
                rotation = rotation || !parent.BasisX.IsAlmostEqualTo(XYZ.BasisX) || !parent.BasisZ.IsAlmostEqualTo(XYZ.BasisZ);
                bod = parent.OfPoint(bod);
                tran.BasisX = parent.OfVector(tran.BasisX);
                tran.BasisY = parent.OfVector(tran.BasisY);
                tran.BasisZ = parent.OfVector(tran.BasisZ);
            }
            // Kept outside the loop so each CreateConnector call receives the connector returned
            // for the previous volume.
            ConnectorElement ce = null;
            foreach (Volume v in VolumeList.Where(a => obsah.Contains(a.Item)))
            {
                // If creating or moving one volume throws, that volume is skipped and the rest are
                // still built.
                try
                {
                    List<XYZ> var = new List<XYZ>();
                    var = v.Basis;
                    // When the item is rotated, the volume's own basis is replaced by a two-vector
                    // list holding the Z axis first and then the X axis.
                    if (rotation)
                    {
                        var = new List<XYZ>();
                        var.Add(tran.BasisZ);
                        var.Add(tran.BasisX);
                    }
                    ElementId id = Create(docFam, var, v.Line, v.Direction, v.Angle, v.Point, v.Point1, v.Point2, v.Diameter1, v.Diameter2, v.PointsB1, v.PointsB2, v.CurveList1, v.CurveList2, v.Color, v.Transparent);
                    eid.Add(id);
                    ce = CreateConnector(List_KONEKTOR, docFam, ce, v.Item, id);
                    // The solid is built without the offset and moved afterwards, so the origin
                    // translation is applied exactly once.
                    ElementTransformUtils.MoveElement(docFam, id, bod);
                }
                catch (Exception)
                {
                }
            }

            foreach (IFCPOLYLINE ipol in List_IFCPOLYLINE.Where(a => obsah.Contains(a.Kod)))
            {
                try
                {                        
                    // Two points give one segment, and longer polylines give one line per
                    // consecutive pair, so four points give three lines. A one-point polyline
                    // creates nothing, and line ids are not added to eid.
                    if (ipol.IFCCARTESIANPOINT_1.Count == 2)
                    {
                        ElementId id = CreateModelLine(docFam, TransformPoint(ipol.IFCCARTESIANPOINT_1[0].Point, tran.BasisX, tran.BasisY, tran.BasisZ) + bod, TransformPoint(ipol.IFCCARTESIANPOINT_1[1].Point, tran.BasisX, tran.BasisY, tran.BasisZ) + bod).Id;                            
                    }
                    else if(ipol.IFCCARTESIANPOINT_1.Count > 1)
                    {
                        for(int i = 0; i < ipol.IFCCARTESIANPOINT_1.Count - 1; i++)
                        {
                            ElementId id = CreateModelLine(docFam, TransformPoint(ipol.IFCCARTESIANPOINT_1[i].Point, tran.BasisX, tran.BasisY, tran.BasisZ) + bod, TransformPoint(ipol.IFCCARTESIANPOINT_1[i + 1].Point, tran.BasisX, tran.BasisY, tran.BasisZ) + bod).Id;
                        }
                    }
                }
                catch
                {
                    //ignored
                }
            }

            foreach (IFCCIRCLE icir in List_IFCCIRCLE.Where(a => obsah.Contains(a.Kod)))
            {
                try
                {
                    if (icir.IFCAXIS2PLACEMENT3D_1 != null)
                    {                        
                        // With rotation, the centre is transformed and the circle's two directions
                        // come from the item's Z and Y axes. Otherwise the circle keeps its own
                        // placement directions and is only shifted by the origin point.
                        if (rotation)
                        {
                            ElementId id = CreateModelCircle(docFam, TransformPoint(icir.IFCAXIS2PLACEMENT3D_1.IFCCARTESIANPOINT_1.Point, tran.BasisX, tran.BasisY, tran.BasisZ) + bod, tran.BasisZ, tran.BasisY, icir.Radius_2).Id;
                        }
                        else
                        {
                            ElementId id = CreateModelCircle(docFam, icir.IFCAXIS2PLACEMENT3D_1.IFCCARTESIANPOINT_1.Point + bod, icir.IFCAXIS2PLACEMENT3D_1.IFCDIRECTION_2.Direction, icir.IFCAXIS2PLACEMENT3D_1.IFCDIRECTION_3.Direction, icir.Radius_2).Id;
                        }
                    }
                }
                catch
                {
                    //ignored
                }
            }

            
            // Nested items share the same lists and eid, so all their solids collect in one place.
            // Each nested item is placed in this item's frame, its point and axes.
            tran.Origin = bod;
            foreach (IFCMAPPEDITEM imap2 in List_IFCMAPPEDITEM.Where(a => obsah.Contains(a.Kod)))
            {
                CreateGeometryAndTransform(imap2, VolumeList, docFam, eid, List_KONEKTOR, List_IFCPOLYLINE, List_IFCCIRCLE, List_IFCMAPPEDITEM, tran);
            }
        }
        #endregion
    }
}
