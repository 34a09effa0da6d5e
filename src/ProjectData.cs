/*
 * Project-wide settings: languages with their screenshots and rating prompt, hint timing, which
 * menu buttons show, the AR key and targets, orientation and display flags, and lists of games,
 * variables, tags and scene names. Every nested type is passive data whose defaults still give a
 * usable setup when a value is absent: all menu buttons and the speech, sound and hint features
 * default to on, while AR start, hiding the AR button, super-wide support and fixed aspect default
 * to off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class ProjectData : BaseData
    {
        public class Hint
        {
            public string icon { get; set; }

            public bool fade = false;
            public bool active = true;
            /// <summary>
            /// Timing defaults are 2 for both waits and 3 for duration and repeat; hints start
            /// active and scaled, without fading.
            /// </summary>
            public float initialWait = 2;
            public float postponeWait = 2;
            public float duration = 3;
            public float repeat = 3;
            public bool scale = true;
        }

        public class Language
        {
            public string name { get; set; }

            public Dictionary<string, string> screenshots { get; set; }

            public Rating rating { get; set; }
            /// <summary>
            /// Marks the default language; nothing here stops several languages from having it set.
            /// </summary>
            public bool defaultt = false;
        }

        public class MenuOptions
        {
            public bool showHintsButton = true;
            public bool showSoundEffectsButton = true;
            public bool showNarratorButton = true;
            public bool showGamesButton = true;
            public bool showMenuIcon = true;
            public bool showThumbnailsButton = true;
            public bool showLanguagesButton = true;
            public bool showAudioRecorderButton = true;
        }

        public string arKey { get; set; }

        /// <summary>
        /// Keyed by string and null until assigned, unlike the list fields further down, which
        /// start empty.
        /// </summary>
        public Dictionary<string, Language> languages { get; set; }

        public class ARTarget
        {
            public string image { get; set; }

            public Vector2 size { get; set; }
        }

        public Hint hints { get; set; }

        public MenuOptions menuOptions { get; set; }

        public int scenesCount { get; set; }

        public int arScenesCount { get; set; }

        /// <summary>
        /// Maps a name to an image and its Vector2 size; null until assigned.
        /// </summary>
        public Dictionary<string, ARTarget> arTargets { get; set; }
        public bool landscape { get; set; }

        public bool allowSwiping { get; set; }

        public int bookVersion = 1;

        public bool openBookToLatestScene = true;

        public bool doubleSizeTextRendering = true;

        public bool hasSpeech = true;

        public bool hasSound = true;

        public bool hasHints = true;

        public string appName = "None";
        public bool startAppInArMode = false;
        public bool hideArUiButton = false;
        public bool supportSuperWideDisplays = false;
        public bool useFixed43Aspect = false;


        public List<GameData> games = new List<GameData>();

        public List<Variable> variables = new List<Variable>();

        public List<Tag> tags = new List<Tag>();

        public List<string> scenes = new List<String>();

        public class Rating {
            public string URL = String.Empty;
            public int minSessionCount = 0;
            public int minCustomEventsCount = 0;
            public int delayAfterLaunchInSeconds = 0;
            /// <summary>
            /// 60*60 gives 3600 seconds, one hour.
            /// </summary>
            public int delayAfterInstallInSeconds = 60*60;
            /// <summary>
            /// 60*60*22 gives 79200 seconds, a 22-hour cooldown.
            /// </summary>
            public int postponeCooldownInSeconds = 60*60*22;
            public bool requireInternetConnection = true;
            public string title = "Like the game?";
            public string message = "Take a moment to rate us!";
            public string rateButton = "Rate";
            public string postponeButton = "Later";
            /// <summary>
            /// Empty by default, while the other button labels start with text.
            /// </summary>
            public string rejectButton = String.Empty;
        }

        public class Tag {
            public string name;
            public string uuid;
        }
    }
}
