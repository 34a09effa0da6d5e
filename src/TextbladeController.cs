/*
 * Lays out and animates the text blade, an NGUI panel of scrolling text that slides in while the
 * scene moves aside. It reacts to three model events: open or close plays both position tweens,
 * enable or disable clears the old text and toggles the open button, and an update rebuilds
 * everything from the model's config. A rebuild runs in a fixed order: speech animation, text
 * creation, shrinking the blade for short text, scroll setup, then scene movement. Each step uses
 * sizes set by the step before it, and the model hears the movement finished only after both
 * tweens complete.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace WelreNia
{
    public class TextbladeController : TBBase
    {
        [Header("NGUI UI Elements")]
        public ButtonViewPresenter openTextblade;
        public UIWidget dragScrollWidget;
        public UIWidget backgroundWidget;
        public TCStretch backgroundStrech;
        public TCStretch scrollStretch;
        public TCStretch textWidgetStretch;
        public UIScrollView scrollView;
        public UIPanel scrollPanel;

        [Header("Models")]
        public TextbladeModel textbladeModel;
        public GlobalUIModel globalModel;
        public BookModel bookModel;

        [Header("Factory")]
        public TBSceneTextFactory textFactory;

        [Header("Others")]
        public TweenPosition textbladeTween;
        public TweenPosition sceneTween;
        public float scenePerCent = 0.5f;
        public float bladePerCent = 0.5f;
        /// <summary>
        /// Reset to bladePerCent on each update and lowered by ScaleDownTextblade when the text is
        /// short; SetupSceneMovement reads it.
        /// </summary>
        public float currentBladePerCent = 0.5f;
        /// <summary>
        /// Scaled text height from the factory; CreateBlocks may change it through ref.
        /// </summary>
        float totalHeight = 1;
        public TBSpeechAnimation speechAnimation;
        public UIRoot root;
        public BoxCollider dragBox;
        public TextAutoScroll autoScroll;
        public UIScrollBar scrollBar;
        public VirtualScreen screen;
        /// <summary>
        /// Kept between updates and zero until first set.
        /// </summary>
        int activeHeight;

        EventDelegate finisher = null;
        EventDelegate finisherScene = null;
        /// <summary>
        /// Set by the tween callbacks and reset together once both are true.
        /// </summary>
        bool bladeTweenFinished = false;
        bool sceneTweenFinished = false;
        
        GameObject textParent;


        protected override void Init()
        {
            base.Init();

            textbladeModel.OnTextbladeOpened += TextbladeChanged;
            textbladeModel.OnTextbladeEnabled += TextbladeEnabled;
            textbladeModel.OnUpdateTextblade += UpdateTextblade;

            textFactory.StartFactory();

            // The button toggles through the model, which raises OnTextbladeOpened back here.
            openTextblade.Clicked += textbladeModel.UserToggleTextblade;

            if (textbladeTween)
            {
                finisher = new EventDelegate(TextbladeTweenFinished);
                textbladeTween.AddOnFinished(finisher);
            }

            if (sceneTween)
            {
                finisherScene = new EventDelegate(SceneTweenFinished);
                sceneTween.AddOnFinished(finisherScene);
            }
        }

        private void TextbladeEnabled(bool enable)

        {   
            // Old text blocks are removed on every enable or disable, so a rebuild never stacks
            // text.
            NGUITools.DestroyChildren(dragScrollWidget.transform);

            if (enable)
                openTextblade.Enable();
            else
                openTextblade.Disable();
            
            if (scrollStretch.GetComponent<TCAnchor>())
                scrollStretch.GetComponent<TCAnchor>().RePosition();
        }

        private void TextbladeChanged(bool open)
        {
            if (open)
            {
                openTextblade.Select();

                textbladeTween.Play(true);
                sceneTween.Play(true);
            }
            else
            {
                openTextblade.UnSelect();

                // Closing resets each tween to its end before playing it backwards, so both start
                // from the open position.
                textbladeTween.ResetToEnding();
                textbladeTween.Play(false);

                sceneTween.ResetToEnding();
                sceneTween.Play(false);
            }
        }

        private void TextbladeTweenFinished()
        {
            bladeTweenFinished = true;
            BothTweensFinished();
        }

        private void SceneTweenFinished()
        {
            sceneTweenFinished = true;
            BothTweensFinished();
        }

        private void BothTweensFinished()
        {
            // Example: if the blade tween finishes first only its flag is set; the scene tween's
            // finish then sets both, clears them and notifies the model once.
            if (bladeTweenFinished && sceneTweenFinished)
            {
                bladeTweenFinished = false;
                sceneTweenFinished = false;
                textbladeModel.TextbladeMovementFinished();
            }
        }

        private void ConnectAndSetupBladeSpeechanimation()
        {
            TBAnimationController animController = textbladeModel.config.animController;
            // The speech animation is added to the config's controller only once, even over
            // repeated updates.
            if ((animController != null) && !animController.animatedValues.Contains(speechAnimation))
                animController.animatedValues.Add(speechAnimation);

            speechAnimation.AnimController = animController;

            speechAnimation.keyFrames.Clear();
            speechAnimation.keyFrames.AddRange(textbladeModel.config.keyFrames);
            speechAnimation.SetColor(textbladeModel.config.WordHighlightColor);
            speechAnimation.ConnectAction();
            speechAnimation.SoundLoaded();
        }

        private void CreateTextbladeText()
        {
            backgroundStrech.relativeSize.y = bladePerCent;
            backgroundStrech.RePosition();

            scrollStretch.relativeSize = new Vector2(textbladeModel.config.TextFillW, textbladeModel.config.TextFillH);
            scrollStretch.RePosition();

            var scrollPanelClip = scrollPanel.baseClipRegion;
            if (bookModel.IsBookLandscape())
            {
                // Clip height is the background height minus the part the text does not fill, on a
                // 1536 reference in landscape and 2048 in portrait; background 600, bladePerCent
                // 0.5 and TextFillH 0.8 in landscape give 600 - 1536*0.5*0.2 = 446.4.
                scrollPanelClip.w = backgroundWidget.height - 1536 * bladePerCent * (1.0f - textbladeModel.config.TextFillH);

            }
            else
            {
                scrollPanelClip.w = backgroundWidget.height - 2048 * bladePerCent * (1.0f - textbladeModel.config.TextFillH);

            }
            scrollPanel.baseClipRegion = scrollPanelClip;

            textWidgetStretch.RePosition();

            scrollStretch.transform.localPosition = Vector3.zero;
            scrollPanel.clipOffset = Vector2.zero;

            textParent = dragScrollWidget.gameObject.AddChild("TextParent");

            float scaleDownText = 1.0f;
            // A zero relative width leaves the scale at 1 and avoids dividing by zero.
            if (scrollStretch.relativeSize.x != 0) 
            {
                if (bookModel.IsBookLandscape())
                {
                    // Example: panel width 1024 and relative width 0.5 in landscape give 1024 /
                    // (2048*0.5) = 1.
                    scaleDownText = scrollPanel.width / (2048 * scrollStretch.relativeSize.x);
                }
                else
                {
                    scaleDownText = scrollPanel.width / (1536 * scrollStretch.relativeSize.x);
                }
            }

            FontScaling fontScaling = FontScaling.normal;
            // The factory also picks the font scaling through the out parameter, which is then
            // passed on to CreateBlocks.
            totalHeight = textFactory.TotalHeight(textbladeModel.config.textHeight10, textbladeModel.config.textHeight15, textbladeModel.config.textHeight20, textbladeModel.config.fontScaling, out fontScaling) * scaleDownText;

            TextBlock[] blocks = textFactory.CreateBlocks(textbladeModel.config.blockData,
                textbladeModel.config.atlasManager,
                dragScrollWidget,
                textParent,
                ref totalHeight,
                false,
                fontScaling,
                scaleDownText);

            // The blocks are handed to the speech animation before its Rebuild in SetupScrolling.
            speechAnimation.blocks = blocks;

            if (scrollStretch.GetComponent<TCAnchor>())
                scrollStretch.GetComponent<TCAnchor>().RePosition();
        }

        private void ScaleDownTextblade()
        {
            // Only text that fits the clip area, within 1 unit, shrinks the blade; longer text
            // keeps the full height and scrolls.
            if (totalHeight < scrollPanel.height + 1f)
            { 
                // Example: totalHeight 300, background 600 and TextFillH 0.8 give 300 + 600*0.2 =
                // 420; on a 1536-high screen currentBladePerCent becomes about 0.273 and the
                // scroll stretch height 300/420, about 0.714.
                backgroundWidget.height = (int)(totalHeight + backgroundWidget.height * (1.0f - textbladeModel.config.TextFillH));

                currentBladePerCent = backgroundWidget.height / (float)screen.GetScreenHeight();

                scrollStretch.relativeSize.y = totalHeight / backgroundWidget.height;
                scrollStretch.RePosition();

                textWidgetStretch.RePosition();

                scrollStretch.transform.localPosition = Vector3.zero;
                scrollPanel.clipOffset = Vector2.zero;

                if (scrollStretch.GetComponent<TCAnchor>())
                    scrollStretch.GetComponent<TCAnchor>().RePosition();
            }
        }

        private void SetupScrolling()
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(textParent.transform);
            // The original width is kept to size the drag box and restored afterwards; the height
            // then becomes the text height.
            int temp = dragScrollWidget.width;
            dragScrollWidget.width = 2;
            dragScrollWidget.height = 2;
            dragBox.center = new Vector3(0, bounds.center.y, bounds.center.z);
            dragBox.size = new Vector3(temp, bounds.size.y, bounds.size.z);
            // Dragging, the vertical scroll bar and auto-scroll are on only when the text is
            // taller than the clip area plus 1.
            dragBox.enabled = dragBox.size.y > scrollPanel.height + 1f;
            scrollView.verticalScrollBar.gameObject.SetActive(dragBox.enabled);

            dragScrollWidget.width = temp;
            dragScrollWidget.height = (int)totalHeight;

            speechAnimation.Rebuild();
            scrollView.SetScrollBound(dragScrollWidget);
            scrollView.ResetPosition();
            // Scroll position after the reset, passed to autoScroll.ReSized.
            var x = scrollView.transform.localPosition;

            if (scrollBar)
            {

                int width = 8;
                // Sizes 0, 1 and 2 map to 8, 16 and 32 units; any other value keeps 8.
                switch (textbladeModel.config.scrollBarSizeEnum)
                {
                    case 0: width = 8; break;
                    case 1: width = 16; break;
                    case 2: width = 32; break;
                }
                scrollBar.backgroundWidget.width = width;
                scrollBar.backgroundWidget.height = (int)scrollPanel.height;
                scrollBar.foregroundWidget.width = width;
                scrollBar.foregroundWidget.height = (int)scrollPanel.height;
                scrollBar.foregroundWidget.color = textbladeModel.config.scrollBarColor;
                scrollBar.transform.position = dragScrollWidget.transform.position;
                // Places the bar right of the text: widget width 400 and bar width 16 give 200 +
                // 10 + 8 = 218.
                scrollBar.transform.localPosition = new Vector3(dragScrollWidget.width / 2 + 10 + width / 2, scrollBar.transform.localPosition.y, 0.0f);
            }

            autoScroll.enabled = dragBox.enabled;
            autoScroll.ReSized(x);
        }

        private void SetupSceneMovement()
        {
            if (bookModel.IsBookLandscape())
            {
                if (screen.IsLetterBoxTopBottom())
                {
					// Letterboxed landscape screens update activeHeight only when narrower than
					// 4:3; otherwise the previous value is kept, or the manual height if none is set yet.
					if (screen.smallerThanFourToThree || activeHeight == 0)
						activeHeight = root.manualHeight;
				} 
				else	
					activeHeight = root.activeHeight;
            }
            else
            {
                // Portrait uses the root's manual width as the height basis.
                activeHeight = root.manualWidth;
            }
            
            sceneTween.from = Vector3.zero;
            // Example: activeHeight 1536, currentBladePerCent 0.273 and scenePerCent 0.5 move the
            // scene up by about 210.
            var move = activeHeight * currentBladePerCent;
            sceneTween.to = new Vector3(0, move * scenePerCent, 0);
        }

        private void UpdateTextblade()
        {
            EnsureInitialized();

            if (textbladeModel.config != null)
            {
                ConnectAndSetupBladeSpeechanimation();
                TextbladeEnabled(true);
                scenePerCent = textbladeModel.config.SceneMovementUnit;
                bladePerCent = textbladeModel.config.HeightUnit;
                currentBladePerCent = bladePerCent;

                CreateTextbladeText();

                ScaleDownTextblade();
                textbladeTween.from = Vector3.zero;
                // The blade slides up by its background height, read after ScaleDownTextblade may
                // have reduced it.
                textbladeTween.to = new Vector3(0, backgroundWidget.height, 0);

                SetupScrolling();
                SetupSceneMovement();
            }
            else
            {
                // Without a config the old text is cleared and the open button disabled.
                TextbladeEnabled(false);
            }
        }
    }
}
