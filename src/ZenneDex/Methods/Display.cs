/*
 * Shows Revit elements to the user by selecting them, tagging them or zooming a view to them, and
 * walks WPF visual and logical trees to find ancestors or descendants of a given type.
 * ZoomToElements picks a view holding any of the given ids. It tries the active view first, then
 * the open views, then every 3D view. It then sets that view active and zooms to the combined
 * bounding box of the elements. ZoomToElem wraps a single element for it. The tree helpers differ
 * in whether they step through visual parents, logical parents or both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenneDex.Methods
{
    public static class Display
    {
        //show passed elements as a message in Revit and highlight them in model view
        public static void ShowMessageAndHighlightElements(UIDocument uidoc, List<ElementId> ids, string message)
        {
            // A null list shows no selection and no message; an empty list clears the selection
            // and still shows the message.
            if (ids != null)
            {
                // Any exception from changing the selection or refreshing the view is swallowed,
                // so the message box still appears.
                try
                {
                    uidoc.Selection.SetElementIds(ids); //вывод элемента(ов) на экран
                    uidoc.RefreshActiveView(); // обновляем
                }
                catch { }

                MessageBox.Show(message);
            }
        }

        public static IndependentTag CreateIndependentTag(Autodesk.Revit.ApplicationServices.Application app,
                                                          Document doc,
                                                          ViewDrafting draftview,
                                                          Element fi,
                                                          bool hasLeader,
                                                          TagOrientation tagOrientation,
                                                          XYZ point)
        {
            // The tag is placed in the drafting view at point and attached to fi through a
            // Reference, with the tag family chosen by the element's category.
            return IndependentTag.Create(doc,
                                         draftview.Id,
                                         new Reference(fi),
                                         hasLeader,
                                         TagMode.TM_ADDBY_CATEGORY,
                                         tagOrientation,
                                         point);
        }

        /// <summary>Find a parent of an object.</summary>
        /// <typeparam name="Parent">The type of parent needed.</typeparam>
        /// <param name="child">Child object.</param>
        /// <returns>Parent object or null.</returns>
        public static Parent FindParent<Parent>(this DependencyObject child)
        where Parent : DependencyObject
        {
            DependencyObject parent = child;
            // Content elements such as flow-document parts are not visuals, so they are climbed
            // through FrameworkContentElement.Parent until a Visual or Visual3D is reached. If the
            // object is not a FrameworkContentElement, the cast gives null, and the next pass
            // returns null.
            while (!(parent is Visual) && !(parent is Visual3D))
            {
                // The starting object itself counts, so a child that already has type Parent is
                // returned unchanged.
                if (parent is Parent || parent == null)
                    return parent as Parent;
                parent = (parent as FrameworkContentElement).Parent;
            }

            // From a visual, one step is taken in the visual tree and the search recurses, so the
            // walk can switch back to logical parents if it meets content again.
            parent = VisualTreeHelper.GetParent(parent);
            if (parent is Parent || parent == null)
                return parent as Parent;
            else
                return FindParent<Parent>(parent);
        }

        /// <summary>
        /// Gets the first ancestor of specified type
        /// </summary>
        public static T FindVisualParent<T>(this UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                // The element itself is tested first, so an element of type T returns itself.
                if (parent is T correctlyTyped)
                {
                    return correctlyTyped;
                }
                // A parent that is a Visual but not a UIElement becomes null here and ends the
                // search with null.
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        /// <summary>
        /// Returns a collection of child elements of the specified type from visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the children to search for.</typeparam>
        /// <param name="depObj">The parent element.</param>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            // Depth-first and lazy: each matching child is yielded before its own descendants, and
            // matches nested inside matches are returned too; a null root yields nothing.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childInChild in FindVisualChildren<T>(child))
                    {
                        yield return childInChild;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a collection of child elements of the specified type from logical tree
        /// </summary>
        public static List<T> GetLogicalChildCollection<T>(this DependencyObject parent) where T : DependencyObject
        {
            List<T> logicalCollection = new List<T>();
            GetLogicalChildCollection(parent, logicalCollection);
            return logicalCollection;
        }

        /// <summary>
        /// Fills the shared list in depth-first order; logical children that are not
        /// DependencyObjects, such as plain strings, are neither added nor descended into.
        /// </summary>
        private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is DependencyObject dependencyChild)
                {
                    if (child is T)
                    {
                        logicalCollection.Add(child as T);
                    }
                    GetLogicalChildCollection<T>(dependencyChild, logicalCollection);
                }
            }
        }

        /// <summary>
        /// Returns a collection of child elements of the specified type from logical tree.
        /// Version of https://stackoverflow.com/a/30189642
        /// </summary>
        /// <typeparam name="T">The type of the children to search for.</typeparam>
        /// <param name="depObj">The logical parent element.</param>
        public static IEnumerable<T> FindLogicalChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                // OfType drops logical children like text content, which cannot be searched
                // further.
                foreach (DependencyObject child in LogicalTreeHelper.GetChildren(depObj).OfType<DependencyObject>())
                {
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childInChild in FindLogicalChildren<T>(child))
                    {
                        yield return childInChild;
                    }

                    // Custom search code for an edge case.
                    // More information on https://stackoverflow.com/a/48580610
                    if (child is ScrollViewer scroller)
                    {
                        // A Grid that is the Content of a ScrollViewer is searched again directly
                        // through its own logical children.
                        if (scroller.Content is System.Windows.Controls.Grid grid)
                        {
                            foreach (T childInChild in FindLogicalChildren<T>(grid))
                            {
                                yield return childInChild;
                            }
                        }
                    }
                }
            }
        }

        public static T FindAncestor<T>(this DependencyObject obj) where T : DependencyObject
        {
            // The search starts at the parent, so obj itself is never returned; default (null)
            // means no ancestor of type T was found.
            obj = GetParent(obj);
            while (obj != null)
            {
                if (obj is T correctlyTyped)
                    return correctlyTyped;
                obj = GetParent(obj);
            }
            return default;
        }

        public static DependencyObject GetParent(DependencyObject obj)
        {
            if (obj == null) return null;

            // Content elements have no visual parent, so ContentOperations is asked first and the
            // logical Parent is the fallback. A ContentElement that is not a
            // FrameworkContentElement with no content parent yields null.
            if (obj is ContentElement ce)
            {
                DependencyObject parent = ContentOperations.GetParent(ce);
                if (parent != null) return parent;

                return (ce as FrameworkContentElement)?.Parent;
            }

            return VisualTreeHelper.GetParent(obj);
        }

        public static void ZoomToElements(this UIDocument uidoc, List<ElementId> elements)
        {
            Document doc = uidoc.Document;
            View activeView = uidoc.ActiveView;

            // Ids are compared by integer value, and one match among all elements visible in the
            // active view is enough.
            bool found = new FilteredElementCollector(doc, activeView.Id)
                             .OfType<Element>()
                             .Any(a => elements.Select(b => b.IntegerValue())
                             .Contains(a.Id.IntegerValue()));

            if (!found)
            {
                // Only the first open view that holds a match becomes active; the loop stops
                // there.
                foreach (var openView in uidoc.GetOpenUIViews().ToList())
                {
                    found = new FilteredElementCollector(doc, openView.ViewId)
                                .OfType<Element>()
                                .Any(a => elements.Select(b => b.IntegerValue())
                                .Contains(a.Id.IntegerValue()));
                    if (found)
                    {
                        activeView = doc.GetElement(openView.ViewId) as View;
                        uidoc.ActiveView = activeView;
                        break;
                    }
                }
            }

            if (!found)
            {
                // As a last resort every 3D view in the document is tried in collector order,
                // including views not currently open.
                foreach (var view in new FilteredElementCollector(doc).OfClass(typeof(View3D)).OfType<View3D>().ToList())
                {
                    found = new FilteredElementCollector(doc, view.Id)
                                .OfType<Element>()
                                .Any(a => elements.Select(b => b.IntegerValue())
                                .Contains(a.Id.IntegerValue()));
                    if (found)
                    {
                        activeView = doc.GetElement(view.Id) as View;
                        uidoc.ActiveView = activeView;
                        break;
                    }
                }
            }

            if (found)
            {
                // Bounding boxes are taken in the chosen view, and elements without one in that
                // view are dropped.
                List<BoundingBoxXYZ> boxes = elements.Select(a => a
                                                     .GetElement(uidoc.Document)
                                                     .get_BoundingBox(activeView))
                                                     .Where(a => a != null)
                                                     .ToList();

                // The union box takes the smallest min and largest max per axis. Example: boxes
                // (0,0,0)-(1,1,1) and (2,-1,0)-(3,0,2) give (0,-1,0)-(3,1,2).
                BoundingBoxXYZ zoombb = new BoundingBoxXYZ();
                zoombb.Min = new XYZ(boxes.Min(a => a.Min.X), boxes.Min(a => a.Min.Y), boxes.Min(a => a.Min.Z));
                zoombb.Max = new XYZ(boxes.Max(a => a.Max.X), boxes.Max(a => a.Max.Y), boxes.Max(a => a.Max.Z));

                if (zoombb != null)
                {
                    // Reveal-hidden mode is turned off before zooming, and the UIView whose id
                    // matches the active view receives the zoom.
                    activeView.DisableTemporaryViewMode(TemporaryViewMode.RevealHiddenElements);
                    UIView uiview = uidoc.GetOpenUIViews().Where(a => a.ViewId.IntegerValue() == activeView.Id.IntegerValue()).First();
                    uiview.ZoomAndCenterRectangle(zoombb.Min, zoombb.Max);
                    // After fitting the box, a factor of 0.5 zooms out so the elements sit with a
                    // margin around them.
                    uiview.Zoom(0.5);
                    uidoc.RefreshActiveView();
                }
            }
        }

        public static void ZoomToElem(this UIDocument uidoc, Element element)
        {
            // Passes a one-item id list, so all view searching and zooming follow ZoomToElements.
            ZoomToElements(uidoc, new List<ElementId>() { element.Id });
        }
    }
}
