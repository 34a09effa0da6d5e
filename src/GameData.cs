/*
 * Plain settings for one game: its type (Doodle unless set), a background-order string, five
 * puzzle strings that start empty rather than null, a fade flag and open and close transitions.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Unity serializes the public fields of this class but not the two transition auto-properties.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public BaseData.Transition gameOpenTransition { get; set; }
        public BaseData.Transition gameCloseTransition { get; set; }

        public GameType gameType = GameType.Doodle;
        public string doodleBackgroundOrder = "Above";
        public string puzzleEasy = string.Empty;
        public string puzzleMedium = string.Empty;
        public string puzzleHard = string.Empty;
        public string puzzleClick = string.Empty;
        public string puzzleFinish = string.Empty;
        public bool puzzleFadeOnFinish = true;
    }
}
