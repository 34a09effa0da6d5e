/*
 * Describes one minigame as a tree of plain data objects: a Game with its question, answer texts,
 * audio names, clickable hotspots and image list, plus optional intro and outro screens and
 * top-level display settings such as font, headline and icons. The nested classes carry no
 * behaviour, and gameType stays Unknown until the data sets it. Collections on Game start as empty
 * lists, while strings exposed as auto-properties start null, so readers must expect null text or
 * audio where the data leaves a key out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class MinigameData : BaseData
    {
        /// <summary>
        /// Holds the playable content. The three wrongAnswer strings and their audio names sit
        /// apart from the answers and simplifiedAnswers lists; both forms exist side by side and
        /// nothing in the class keeps them consistent.
        /// </summary>
        public class Game
        {
            public string backgroundImage { get; set; }

            public string intro { get; set; }

            public string question { get; set; }

            public string wrongAnswer1 { get; set; }

            public string wrongAnswer2 { get; set; }

            public string wrongAnswer3 { get; set; }

            public string introAudio { get; set; }

            public string wrongSfx { get; set; }

            public string correctSfx { get; set; }

            public string questionAudio { get; set; }

            public string correctAnswerAudio { get; set; }

            public string wrongAnswer1Audio { get; set; }

            public string wrongAnswer2Audio { get; set; }

            public string wrongAnswer3Audio { get; set; }

            /// <summary>
            /// Each spot is a float rectangle; an empty list simply means the data gave no spots.
            /// </summary>
            public List<Hotspot> spots = new List<Hotspot>();

            public List<RhymeAnswer> answers = new List<MinigameData.RhymeAnswer>();

            public List<Answer> simplifiedAnswers = new List<MinigameData.Answer>();

            public List<string> images = new List<String>();

            public string correctAnswer = String.Empty;
            public string word = String.Empty;
        }

        //spottheword
        public class Hotspot
        {
            public float x { get; set; }

            public float y { get; set; }

            public float width { get; set; }

            public float height { get; set; }
        }

        //rhyme
        public class RhymeAnswer
        {
            public string audio { get; set; }

            public string text { get; set; }

            /// <summary>
            /// Defaults to false, so an answer counts as wrong unless the data marks it; the class
            /// does not limit how many answers are marked correct.
            /// </summary>
            public bool correct = false;
        }

        public class Intro
        {
            public string text1 = String.Empty;

            public string text2 = String.Empty;

            public string soundfile = String.Empty;

            public string backgroundImage = String.Empty;
        }

        public class Outro
        {
            /// <summary>
            /// Each screen is null until assigned, and the three are independent objects.
            /// </summary>
            public OutroScreen win;
            public OutroScreen part;
            public OutroScreen lost;
        }

        public class OutroScreen
        {
            public string text = String.Empty;

            public string backgroundImage = String.Empty;

            public string soundfile = String.Empty;
        }

        public class Answer
        {
            public string audio { get; set; }

            public string text { get; set; }

            /// <summary>
            /// Null unless the data gives an area; it reuses the Hotspot rectangle.
            /// </summary>
            public Hotspot clickArea;

            public bool correct = false;
        }

        public Game game
        {
            get; set;
        }

        public Intro intro
        {
            get; set;
        }

        public Outro outro
        {
            get; set;
        }

        public int id
        {
            get; set;
        }

        public bool showHelpIcon
        {
            get; set;
        }

        public string font
        {
            get; set;
        }

        public string helpIcon
        {
            get; set;
        }
        public string headline
        {
            get; set;
        }

        public string icon
        {
            get; set;
        }

        public bool showIntroOnStart
        {
            get; set;
        }

        public MinigameType gameType = MinigameType.Unknown;
    }
}
