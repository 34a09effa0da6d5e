/*
 * Replaces NGUI's per-panel widget ordering with one shared ordering across every panel of this
 * type. A static list holds all such widgets in PanelCompareFunc order, and AddWidget and
 * RemoveWidget keep it in step with each panel's own list. FindDrawCall and RemoveWidget rebuild
 * the draw calls of neighbouring panels when a widget sits at a panel boundary. SortSceneDrawCalls
 * then redistributes the render queues of these panels' draw calls by depth. A flag switches
 * clipping and visibility between the base cumulative behaviour and clipping by this panel alone.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace WelreNia
{
    /// <summary>
    /// UI panel implementation specific to the Cymevex Scene plugin that modifies the way widgets are sorted.
    /// </summary>
    public class TCSceneUIPanel : UIPanel
    {
        /// <summary>
        /// When false, only this panel's own clip region counts for clipCount and IsVisible; when
        /// true, the base behaviour is used.
        /// </summary>
        public bool supportCumulativeClipping;

        /// <summary>
        /// Check to see if the new widget starts a new panel.
        /// </summary>

        protected override bool IsNewPanel(UIWidget w)
        {
            // An unlisted widget (index -1) and the first widget (index 0) both give false.
            int index = allWidgets.IndexOf(w);

            if (index > 0 && w.panel != allWidgets[index - 1].panel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Static, so one list spans every panel of this type.
        /// </summary>
        public static List<UIWidget> allWidgets = new List<UIWidget>();

        public override void SortWidgets()
        {
            base.SortWidgets();
            // The shared list is re-sorted whenever any panel sorts its own widgets.
            allWidgets.Sort(UIWidget.PanelCompareFunc);
        }

        public override int clipCount
        {
            get
            {
                if (supportCumulativeClipping)
                {
                    return base.clipCount;
                }
                // A soft clip or a texture mask counts as one clip; other modes count none.
                return (mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask) ? 1 : 0;
            }
        }

        public override bool IsVisible(UIWidget w)
        {
            if (supportCumulativeClipping)
            {
                return base.IsVisible(w);
            }

            var corners = w.worldCorners;
            // Tests only the widget's four world corners against this panel's clip area.
            if (!IsVisible(corners[0], corners[1], corners[2], corners[3])) return false;
            return true;
        }

        public override void AddWidget(UIWidget w)
        {
            mUpdateScroll = true;

            // The panel's own list is appended to when empty, appended to and fully sorted when a
            // sort is pending, and otherwise has the widget inserted in order.
            if (widgets.Count == 0)
            {
                widgets.Add(w);
            }
            else if (mSortWidgets)
            {
                widgets.Add(w);
                SortWidgets();
            }
            else if (UIWidget.PanelCompareFunc(w, widgets[0]) == -1)
            {
                widgets.Insert(0, w);
            }
            else for (int i = widgets.Count; i > 0; )
            {
                // Walks backward from the end past every widget that w sorts before, then inserts
                // just after the first one it does not precede; the front case is handled above,
                // so the loop always finds a slot.
                if (UIWidget.PanelCompareFunc(w, widgets[--i]) == -1) continue;
                widgets.Insert(i + 1, w);
                break;
            }
            // The shared list is always kept in order by insertion, whatever mSortWidgets says.
            // Example: with shared order a, b, c and w between a and b, the loop skips c and b and
            // inserts at index 1.
            if (allWidgets.Count == 0)
            {
                allWidgets.Add(w);
            }
            else if (UIWidget.PanelCompareFunc(w, allWidgets[0]) == -1)
            {
                allWidgets.Insert(0, w);
            }
            else for (int i = allWidgets.Count; i > 0; )
                {
                    if (UIWidget.PanelCompareFunc(w, allWidgets[--i]) == -1) continue;
                    allWidgets.Insert(i + 1, w);
                    break;
                }

            // Called after both lists are updated, since it looks the widget up in the shared
            // list.
            FindDrawCall(w);
        }

        public override void RemoveWidget(UIWidget w)
        {
            // The neighbouring panels are read before removal, while the widget still has its
            // index.
            int index = allWidgets.IndexOf(w);
            UIPanel prev = null;
            UIPanel next = null;
            UIPanel panel = w.panel;
            if (index < allWidgets.Count - 1 && allWidgets.Count > 1)
            {
                next = allWidgets[index + 1].panel;
            }
            if (index > 0 && allWidgets.Count > 1)
            {
                prev = allWidgets[index - 1].panel;
            }

            // The shared list is only touched when the panel's own list held the widget, and
            // nothing further happens for a widget without a draw call.
            if (widgets.Remove(w) && allWidgets.Remove(w) && w.drawCall != null)
            {
                int rd = w.depth;

                // Removing a widget at the first or last depth of its draw call changes that draw
                // call's range, so this panel rebuilds and so do adjacent panels in the shared
                // order.
                if (rd == w.drawCall.depthStart || rd == w.drawCall.depthEnd)
                {
                    mRebuild = true;
                    if (prev != null && prev != panel)
                    {
                        prev.RebuildAllDrawCalls();
                    }
                    if (next != null && next != panel)
                    {
                        next.RebuildAllDrawCalls();
                    }
                }
                w.drawCall.isDirty = true;
                w.drawCall = null;
            }
        }

        public override UIDrawCall FindDrawCall(UIWidget w)
        {
            int index = allWidgets.IndexOf(w);
            // A widget between two others rebuilds whichever neighbour belongs to another panel,
            // and then gets no draw call while the rebuild is pending.
            if (index > 0 && index < allWidgets.Count - 1)
            {
                UIPanel prev = allWidgets[index - 1].panel;
                UIPanel next = allWidgets[index + 1].panel;
                if (w.panel != prev)
                {
                    prev.RebuildAllDrawCalls();
                    mRebuild = true;
                }
                if (w.panel != next)
                {
                    next.RebuildAllDrawCalls();
                    mRebuild = true;
                }
                if (mRebuild) return null;
            }
            else
            {
                // At either end of the shared list, the single neighbour's panel is rebuilt even
                // if it is this panel.
                if (index == 0 && (allWidgets.Count > 1))
                {
                    allWidgets[index + 1].panel.RebuildAllDrawCalls();
                    mRebuild = true;
                }

                if (index == (allWidgets.Count - 1) && (allWidgets.Count > 1))
                {
                    allWidgets[index - 1].panel.RebuildAllDrawCalls();
                    mRebuild = true;
                }

                // Returns null whenever mRebuild is set, including when it was already set before
                // this call.
                if (mRebuild) return null;
            }
            return base.FindDrawCall(w);
        }

        protected override void SortSceneDrawCalls()
        {
            base.SortSceneDrawCalls();

            // Takes the render queue values already assigned by the base sort and hands them out
            // again in depthEnd order across all panels of this type. Example: queues 3000, 3002,
            // 3001 on draw calls ending at depths 5, 1, 9 become 3001, 3000, 3002.
            var sortedDrawCalls = new List<UIDrawCall>();
            var rqSorted = new List<int>();
            for (int i = 0, imax = UIPanel.list.Count; i < imax; ++i)
            {
                UIPanel p = UIPanel.list[i];
                if (p is TCSceneUIPanel)
                    sortedDrawCalls.AddRange(p.drawCalls);
            }
            sortedDrawCalls.Sort(DrawCallCompareFunc);
            foreach (var dc in sortedDrawCalls)
            {
                rqSorted.Add(dc.renderQueue);
            }
            rqSorted.Sort();
            for (int i = 0; i < sortedDrawCalls.Count; ++i)
            {
                sortedDrawCalls[i].renderQueue = rqSorted[i];
            }
        }

        [System.Diagnostics.DebuggerHidden]
        [System.Diagnostics.DebuggerStepThrough]
        public int DrawCallCompareFunc(UIDrawCall left, UIDrawCall right)
        {
            if (left.depthEnd < right.depthEnd)
            {
                return -1;
            }
            if (left.depthEnd > right.depthEnd)
            {
                return 1;
            }
            return 0;
        }
    }
}
