/*
 * Highlights the words of a text in step with a speech clip and scrolls the text to the spoken
 * line. Keyframe position i maps to blocks[i]. UpdateValue, called with the controller's current
 * frame, picks the keyframe reached, and HighlightWords colours that block and asks TextAutoScroll
 * to centre its line using the middles gathered by Rebuild. While the speech plays, every audio
 * slot except the speaker ones is faded to 0.15; they are faded back to 1 on pause, stop, finish
 * or reset. When the speaker sound is off, play and update pause the controller instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class TBSpeechAnimation : TBBaseAnimation
    {
        public TextBlock[] blocks;
        public List<TBKeyFrame> keyFrames = new List<TBKeyFrame>();
        /// <summary>
        /// Block index highlighted last. HighlightWords restores blocks 0 through lastWord, and -1
        /// means none is highlighted.
        /// </summary>
        private int lastWord = -1;
        /// <summary>
        /// Set once the speech has started and the other audio was ducked. Resuming re-ducks the
        /// other audio only when this is set.
        /// </summary>
        private bool playing;
        private readonly float speechFadeTime = 0.5f;
        /// <summary>
        /// One vertical middle per text line, in block order, indexed by TextBlock.line.
        /// </summary>
        public List<float> lineMiddlePoints = new List<float>();
        [SerializeField]
        Color highlightColor = Color.black;
        // Autoscroll
        public TextAutoScroll autoScroll;
        public TBAnimationController NextSpeech;
        // Speech
        int lastLine = -100000;
        /// <summary>
        /// Position in keyFrames reached so far, advanced by TBAnimationHelper.NextKey.
        /// HighlightCurrentWord also uses it as a block index.
        /// </summary>
        int currentIndex;
        TBKeyFrame currentkeyFrame;
        
        public SoundModel soundModel;
        public SpeechModel speechModel;

        public TBSpeechAnimation()
        {
        }

        public override void OnDuplicate()
        {
            base.OnDuplicate();
            SoundLoaded(); // Since duplicate might set totalFrames
        }

        public void ConnectAction()
        {
            if (AnimController)
            {
                var audioSlot = AnimController.GetTimeSlot().GetComponent<AudioTimeSlot>();
                if (audioSlot)
                {
                    var loader = audioSlot.GetComponent<AudioLoadModule>();
                    // The Contains check stops repeated calls from registering this animation
                    // twice with the loader.
                    if (!loader.connectedSpeechAnimations.Contains(this))
                    {
                        loader.connectedSpeechAnimations.Add(this);
                    }
                }
            }
        }

        // init fps, repetitionTime, totalFrames for given style
        public void SoundLoaded()
        {
            if (AnimController)
            {
                var audioSlot = AnimController.GetTimeSlot().GetComponent<AudioTimeSlot>();
                if (audioSlot)
                {
                    var source = audioSlot.GetComponent<AudioSourceController>();
                    AnimController.repetitionTime = source.GetClipLength();
                    // Removing the handler before adding it keeps a single subscription when
                    // SoundLoaded runs again, for example after OnDuplicate.
                    source.OnFinishedPlaying -= AudioFinished;
                    source.OnFinishedPlaying += AudioFinished;
                    AnimController.fps = 15;
                    // The frame count is the clip length divided by one frame's duration at 15
                    // fps, rounded up so a final partial frame still counts.
                    AnimController.totalFrames = Mathf.CeilToInt(AnimController.repetitionTime / (1 / AnimController.fps));
                    if (AnimController.delayStep >= 0) // calculate new delay value
                    {
						// delayStep is counted in frame intervals. Max keeps the divisor at 1 or
						// more for clips of one frame or less.
						var frameCountToUse = Mathf.Max((float)AnimController.totalFrames - 1, 1);
                        AnimController.delay.delayTime = AnimController.repetitionTime / frameCountToUse * AnimController.delayStep;
                    }
                }
            }
        }
        void AudioFinished()  // for audio callback 
        {
            // Jumps the controller past delay plus total time, so the animation finishes when the
            // audio clip does.
            AnimController.SetAnimationProgress(AnimController.delay.delayTime + AnimController.TotalTime(), true);
        }
        
        public override int KeyFrameCount()
        {
            return keyFrames.Count;
        }

        public override int HighestKeyframeIndex() {
            // On an empty list the index -1 throws. The last entry is taken as the highest, so
            // keyframes are expected in ascending order.
            return keyFrames[keyFrames.Count - 1].index;
        }

        public void SetColor(Color col)
        {
            highlightColor = col;
        }

        public void Rebuild()
        {
            float lasty = -1000000;
            lineMiddlePoints.Clear();
            if (blocks != null)
            {
                for (int i = 0; i < blocks.Length; i++)
                {
                    TextBlock bl = blocks[i];
                    // Only consecutive duplicates are dropped. Middles 10, 10, 30, 30, 50 give 10,
                    // 30, 50, while 10, 30, 10 would add 10 a second time.
                    if (bl.textBlockMiddle != lasty)
                    {
                        lineMiddlePoints.Add(bl.textBlockMiddle);
                    }
                    lasty = bl.textBlockMiddle;
                }
                // autoscroll
                if (autoScroll == null && blocks.Length > 0)
                {
                    // The scroller is taken from the first block's parent UIScrollView, and a
                    // TextAutoScroll is attached there if none exists.
                    UIScrollView scrollview = blocks[0].gameObject.GetComponentInParent<UIScrollView>();
                    if (scrollview)
                    {
                        autoScroll = scrollview.gameObject.GetOrAddComponent<TextAutoScroll>();
                    }
                }
            }
        }

        public override void OnPlay()
        {
            base.OnPlay();
            
            if (autoScroll && keyFrames.Count>0) {
                autoScroll.StartAutoScrolling(true);
            }

            // With the speaker sound off, the controller is paused right after starting, so no
            // words advance.
            if (soundModel != null && !soundModel.IsSpeakerSoundOn())
            {
                AnimController.Pause();
            }
        }
        
        public override void OnPause(bool paused)
        {
            base.OnPause(paused);
            
            List<string> speakerSounds = new List<string>() {"Speaker", "UserSpeaker"};
            
            if (!paused) {
                if (autoScroll && keyFrames.Count>0) {
                    autoScroll.StartAutoScrolling(false);
                }
                // Other audio is faded down again only if the speech had already started before
                // the pause.
                if (playing && soundModel != null && soundModel.IsSpeakerSoundOn()) {
                    AudioSlotManager.Instance.FadeAllSlotsExcept(speechFadeTime,0.15f, speakerSounds);
                }
                
            } else {
                if (autoScroll && keyFrames.Count>0) {
                    autoScroll.StopAutoScrolling();
                }
                AudioSlotManager.Instance.FadeAllSlotsExcept(speechFadeTime,1f, speakerSounds);
            }
        }

        public override void ResetRepetion(bool toEnd = false) {
            base.ResetRepetion(toEnd);
            // Clearing lastLine and currentkeyFrame lets the next pass highlight and scroll from
            // the first word again.
            lastWord = -1;
            currentIndex = 0;
            lastLine = -100000;
            currentkeyFrame = null;
            playing = false;
            ResetColors();

            List<string> speakerSounds = new List<string>() {"Speaker", "UserSpeaker"};
            AudioSlotManager.Instance.FadeAllSlotsExcept(speechFadeTime,1f, speakerSounds);
            if (autoScroll && keyFrames.Count>0) {
                autoScroll.StopAutoScrolling();
            }

        }

        public override void OnFinished()
        {
            base.OnFinished();
            List<string> speakerSounds = new List<string>() {"Speaker", "UserSpeaker"};
            AudioSlotManager.Instance.FadeAllSlotsExcept(speechFadeTime,1f, speakerSounds);
            if (blocks != null) {
                foreach (TextBlock block in blocks) {
                    block.sprite.color = block.originalColor;
                }
            }
            if (autoScroll && keyFrames.Count>0) {
                autoScroll.StopAutoScrolling();
            }
            // Chaining lets one speech start the next one when it ends.
            if (NextSpeech) {
                NextSpeech.Play();
            }
        }

        public override void OnStop() {
            base.OnStop();
            List<string> speakerSounds = new List<string>() {"Speaker", "UserSpeaker"};
            AudioSlotManager.Instance.FadeAllSlotsExcept(speechFadeTime,1f, speakerSounds);
        }

        public override void UpdateValue (int currentFrame, float currentTime)
        {
            base.UpdateValue(currentFrame, currentTime);
            
            // This check runs on every update, so turning the speaker sound off mid-speech pauses
            // the animation.
            if (!AnimController.IsPaused() && soundModel != null && !soundModel.IsSpeakerSoundOn())
            {
                AnimController.Pause();
                return;
            }
            
            // Ducking happens once, on the first update with sounds attached; playing then blocks
            // repeats until a reset.
            if (!playing && AnimController.sounds.Count > 0) {
                if (soundModel != null && soundModel.IsSpeakerSoundOn()) {
                    List<string> speakerSounds = new List<string>() {"Speaker", "UserSpeaker"};
                    AudioSlotManager.Instance.FadeAllSlotsExcept(speechFadeTime,0.15f, speakerSounds);    
                }
                playing = true;
            }

            if (keyFrames.Count > 0)
            {
                // Before the first keyframe nothing is highlighted. The placeholder with index 0
                // stands for "no key reached".
                if (currentFrame < keyFrames[0].index)
                {
                    currentkeyFrame = new TBKeyFrame(0);
                    return;
                }
                if (keyFrames.Count == 1)
                {
                    // With a single keyframe, word 0 is highlighted only on the first update at or
                    // after that keyframe's frame.
                    if ((currentkeyFrame == null || currentkeyFrame.index < keyFrames[0].index) && currentFrame >= keyFrames[0].index)
                    {
                        currentkeyFrame = keyFrames[0];
                        HighlightWords(0);
                    }
                }
                else if (currentFrame >= keyFrames[keyFrames.Count - 1].index && (currentkeyFrame.index < keyFrames[keyFrames.Count - 1].index))
                {
                    // At or past the last keyframe, the last word is highlighted once; the index
                    // comparison prevents repeats.
                    currentkeyFrame = keyFrames[keyFrames.Count - 1];
                    HighlightWords(keyFrames.Count-1);
                }
                else
                {
                    // A first key at frame 0 would tie with a placeholder of index 0. Index -1
                    // makes the comparison below true, so word 0 is highlighted at frame 0 while
                    // currentIndex is 0.
                    if (keyFrames[0].index == 0 && currentFrame == keyFrames[0].index && currentkeyFrame == null)  // fixes highlighting for speech at "empty" index
                    {
                        currentkeyFrame = new TBKeyFrame(-1);
                    }
                    else if (currentkeyFrame == null)
                    {
                        currentkeyFrame = new TBKeyFrame(0);
                    }
                    TBAnimationHelper.NextKey(keyFrames,ref currentIndex, currentFrame);
                    // A word is highlighted only when the key reached is later than the one shown,
                    // so each keyframe fires once per pass. For example, with keys at frames 0, 5
                    // and 9, word 1 lights up once NextKey moves currentIndex to 1.
                    if (currentFrame >= keyFrames[0].index && (currentkeyFrame.index < keyFrames[currentIndex].index))
                    {
                        currentkeyFrame = keyFrames[currentIndex];
                        HighlightWords(currentIndex);
                    }
                }
            }
        }

        public void JumpToNextWord() {
            // Steps on from the last highlighted block, so after a reset (lastWord -1) it
            // highlights block 0.
            HighlightWords(lastWord + 1);
        }

        public void ResetColors() {
            if (blocks != null) {
                foreach (TextBlock bl in blocks) {
                    if (bl) {
                        bl.sprite.color = bl.originalColor;
                    }
                }
            }
        }

        public void HighlightCurrentWord() {
            if (AnimController.IsPlaying() && blocks != null && blocks.Length > 0) {
                // Colours the block at the current keyframe position without clearing other blocks
                // or scrolling.
                blocks[currentIndex].sprite.color = highlightColor;
            }
        }

        private void HighlightWords(int wordCount) {
            if (blocks != null && blocks.Length > 0) {
                // reset lastblock
                for (int i = 0; i <= lastWord; i++) {
                    if (i >= 0 && i < blocks.Length && blocks[i] != null) {
                        blocks[i].sprite.color = blocks[i].originalColor;
                    }
                }
                // highlight new block
                if (wordCount >= 0 && wordCount < blocks.Length && speechModel.IsWordHighlightingOn() && blocks[wordCount] != null) {
                    blocks[wordCount].sprite.color = highlightColor;
                }
                // autoscroll (only if line changes)
                if (wordCount >= 0 && wordCount < blocks.Length && blocks[wordCount] != null && blocks[wordCount].line != lastLine) {
                    lastLine = blocks[wordCount].line;
                    float scrollTo = 0;
                    // A line number past lineMiddlePoints leaves the view where it is, although
                    // lastLine already records the new line.
                    if (blocks[wordCount].line < lineMiddlePoints.Count) {
                        scrollTo = lineMiddlePoints[blocks[wordCount].line];
                        if (autoScroll) {
                            autoScroll.ScrollTo(scrollTo);
                        }
                    }
                }
                // Recorded even when wordCount is out of range, so JumpToNextWord keeps counting
                // from it.
                lastWord = wordCount;
            }
        }
        

    }
}
