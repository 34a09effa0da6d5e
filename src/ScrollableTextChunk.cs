/*
 * Corrects a scrollable text panel's scale, resets its scroll view, and places its scrollbar
 * beside the text widget.
 */
using UnityEngine;

namespace WelreNia
{
    public class ScrollableTextChunk : BaseConstructionChunk
    {
        public UniformScalePanelWrapper wrapper;
        public UIScrollView scrollview;
        public Transform scrollbar;
        public UIWidget hierarchyWidget;
        public float scrollbarSize;

        public override void ProcessTask()
        {
            wrapper.CorrectingScale(true);
            if (scrollview)
            {
                scrollview.ResetPosition();
            }
            // X is half the widget width plus 10 plus half the scrollbar size, and Y is half the
            // height. A 400×300 widget with size 20 gives (220, 150).
            if (scrollbar)
                scrollbar.localPosition = new Vector3(hierarchyWidget.width / 2 + 10 + scrollbarSize / 2f, hierarchyWidget.height / 2, 0);
        }
    }
}
