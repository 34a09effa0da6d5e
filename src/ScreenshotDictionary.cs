/*
 * Holds an integer-keyed dictionary of strings and no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class ScreenshotDictionary : TBBase
    {
        public Dictionary<int, string> sceneNameToScreenshots = new Dictionary<int, string>();
    }
}
