/*
 * Controls the speech animations of the current page: the textblade animation for whichever
 * orientation is active, plus any speech animations of the current scene. Toggling word
 * highlighting repaints only the animations whose controller is playing. Stop and pause act on the
 * animation controllers gathered from the same list and skip animations that have no controller.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
namespace WelreNia 
{ 
    public class SpeechModel : TBBase
    {
        public Action<bool> OnWordHighlightingChanged;
        public TBSpeechAnimation textbladeAnimation;
        public TBSpeechAnimation textbladePortraitAnimation;

        public TBSceneCoordinator sceneCoordinator;

        [SerializeField]
        private bool wordHighlighting = true;

        public bool IsWordHighlightingOn()
        {
            return wordHighlighting;
        }

        /// <summary>
        /// Turning highlighting on colours the current word at once, and turning it off resets the
        /// colours, so the change shows mid-playback. Animations that are not playing are left as
        /// they are.
        /// </summary>
        public void ToggleWordHighlighting()
        {
            wordHighlighting = !wordHighlighting;
            List<TBSpeechAnimation> animations = GetAllRelevantSpeechAnimations();
            if (wordHighlighting)
            {
                foreach (TBSpeechAnimation speechAnimation in animations)
                {
                    if (speechAnimation.AnimController != null && speechAnimation.AnimController.IsPlaying())
                    {
                        speechAnimation.HighlightCurrentWord();
                    }
                }
            }
            else
            {
                foreach (TBSpeechAnimation speechAnimation in animations)
                {
                    if (speechAnimation.AnimController != null && speechAnimation.AnimController.IsPlaying())
                    {
                        speechAnimation.ResetColors();
                    }
                }
            }
        }
        /// <summary>
        /// Built from GetAllRelevantSpeechAnimations, so it keeps the same textblade-first order
        /// but leaves out null controllers.
        /// </summary>
        private List<TBAnimationController> GetAllRelevantAnimationControllers()
        {
            List<TBAnimationController> animationControllers = new List<TBAnimationController>();
            List<TBSpeechAnimation> speechAnimations = GetAllRelevantSpeechAnimations();
            for (int i = 0; i < speechAnimations.Count; i++)
            {
                if (speechAnimations[i].AnimController != null)
                {
                    animationControllers.Add(speechAnimations[i].AnimController);
                }
            }
            return animationControllers;
        }

        /// <summary>
        /// The landscape textblade is used when its object is active in the hierarchy, otherwise
        /// the portrait one, so one textblade entry always comes first. With no current scene, only
        /// that entry is returned.
        /// </summary>
        private List<TBSpeechAnimation> GetAllRelevantSpeechAnimations()
        {
            List<TBSpeechAnimation> animations = new List<TBSpeechAnimation>();
            animations.Add(textbladeAnimation.gameObject.activeInHierarchy ? textbladeAnimation : textbladePortraitAnimation);
            TBScene scene = sceneCoordinator.currentTBScene;
            if (scene)
            {
                foreach (TBSpeechAnimation a in scene.speechAnimations)
                {
                    animations.Add(a);
                }
            }
            return animations;
        }

        public void StopSpeaker()
        {
            foreach (TBAnimationController anim in GetAllRelevantAnimationControllers())
            {
                // Controllers on inactive objects are skipped, and Stop is called with true for
                // both of its flags.
                if (anim && anim.gameObject.activeInHierarchy)
                {
                    anim.Stop(true, true);
                }
            }
        }

        /// <summary>
        /// Resuming first unpauses any paused controller. Only when none was paused are finished
        /// controllers with startAnimation set played again, so resuming after a completed
        /// narration replays it instead of doing nothing.
        /// </summary>
        public void PauseSpeaker(bool pause)
        {
            List<TBAnimationController> animations = GetAllRelevantAnimationControllers();
            if (pause)
            {
                foreach (TBAnimationController anim in animations)
                {
                    anim.Pause();
                }
            }
            else
            {
                bool animationWasPaused = false;
                foreach (TBAnimationController anim in animations)
                {
                    if (anim.IsPaused())
                    {
                        animationWasPaused = true;
                        anim.Unpause();
                    }
                }
                if (!animationWasPaused)
                {
                    foreach (TBAnimationController anim in animations)
                    {
                        if (anim.startAnimation && anim.IsFinished())
                        {
                            anim.Play();
                        }
                    }
                }
            }
        }
    }

}
