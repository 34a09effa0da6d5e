/*
 * Checks loaded project, atlas and scene JSON data for missing or malformed entries and reports
 * each problem as a warning. It is a persistent singleton, and every public check does nothing
 * unless ReaderUtils.IsTCSimulator() is true. ValidateOption, ValidateAtlas and ValidateScene each
 * inspect one parsed data object. ValidateScene walks the node tree through the recursive
 * ValidateChild, which relies on ValidateAtlasEntry, ValidateAnimPropertyKey and ValidateNodeType.
 * No check throws or stops early, so one call can log many warnings, one per problem found.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace WelreNia
{
    public class TBValidator : Singleton<TBValidator>
    {
        /// <summary>
        /// Native entry point in the NativeMenuBar library, taking the same title and message
        /// parameters as SendAlert.
        /// </summary>
        [DllImport("NativeMenuBar", EntryPoint = "_SendAlert")]
        public static extern void _SendAlert(string title, string message);

        protected override void Init()
        {
            base.Init();
            // Keeps the validator alive across scene loads so later loads can still report through
            // it.
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Only checks that the path exists on disk; fileType just labels the warning.
        /// </summary>
        public void JsonExists(string pathToFile, string fileType)
        {
            if (ReaderUtils.IsTCSimulator())
            {
                if(!System.IO.File.Exists(pathToFile))
                {
                    SendAlert("File missing", "Failed to load " + fileType + " file: " + pathToFile + ". Check if file exists or there's a missing atlas entry in the scene.json");
                }
            }
        }

        /// <summary>
        /// Every alert from this class comes through here and is logged as a Unity warning holding
        /// only the message text.
        /// </summary>
        public void SendAlert(string title, string message)
        {
                Debug.LogWarning(message);
        }

        public void ValidateOption(ProjectData data)
        {
            if (ReaderUtils.IsTCSimulator())
            {
                // A null target list is accepted; only a list that is present but empty is
                // reported.
                if(data.arTargets != null)
                {
                    if(data.arTargets.Count == 0)
                    {
                        SendAlert("Validate Option.json", "AR Targets exists, but didn't contain any scenes"); 
                    }
                }

                // Missing hints are reported, and hints with an empty icon are reported as falling
                // back to the default.
                if(data.hints != null)
                {
                    var hint = data.hints;
                    if(string.IsNullOrEmpty(hint.icon))
                    {
                        SendAlert("Validate Option.json", "Hint Icon was null or empty, fallback to default icon");
                    }
                }
                else
                    SendAlert("Validate Option.json", "Tere where no hint information");

                // A null language map and an empty one produce the same warning.
                if (data.languages != null)
                {
                    if (data.languages.Count > 0)
                    {
                        foreach (KeyValuePair<string, ProjectData.Language> pair in data.languages)
                        {
                            // An invalid key is reported, and its screenshots are still checked
                            // afterwards.
                            if(!LanguageUtils.ValidateLanguageKey(pair.Key))
                            {
                                SendAlert("Validate Option.json", pair.Key + " is not a valid language key.");
                            }
                            if(pair.Value.screenshots != null)
                            {
                                if(pair.Value.screenshots.Count != 0)
                                {
                                    // A screenshot entry whose key and value are both empty gives
                                    // two warnings.
                                    foreach (KeyValuePair<string, string> pair2 in pair.Value.screenshots)
                                    {
                                        if(string.IsNullOrEmpty(pair2.Key))
                                        {
                                            SendAlert("Validate Option.json", "There is an empty screenshot key in language " + pair.Key + " with value " + pair2.Value);
                                        }
                                        if(string.IsNullOrEmpty(pair2.Value))
                                        {
                                            SendAlert("Validate Option.json", "There is an empty screenshot value in language " + pair.Key + " with key " + pair2.Key);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        SendAlert("Validate Option.json", "There were no language information");
                }
                else
                    SendAlert("Validate Option.json", "There were no language information");

                // Only a project with neither scenes nor AR targets is reported. scenesCount 0
                // with 2 targets passes, while scenesCount 0 with null targets warns. An empty
                // target list with no scenes gives two warnings: this one and the empty-list one
                // above.
                if (data.scenesCount == 0)
                {
                    if (data.arTargets == null || data.arTargets.Count == 0)
                    {
                        SendAlert("Validate Option.json", "Scenecount and artargets were both 0");
                    }
                }
            }
        }

        public void ValidateAtlas(AtlasData data, string atlasFileName)
        {
            if (ReaderUtils.IsTCSimulator())
            {
                // The checks run independently, so an atlas missing both image and sprites yields
                // two warnings.
                if(string.IsNullOrEmpty(data.image))
                {
                    SendAlert("Validate Atlas.json: " + atlasFileName, "No Image data was provided");
                }

                if (data.sprites != null)
                {
                    if (data.sprites.Count > 0)
                    {
                        // Only empty sprite keys are reported; the sprite value appears in the
                        // message through its string form.
                        foreach (KeyValuePair<string, AtlasData.TBSpriteData> pair in data.sprites)
                        {
                            if (string.IsNullOrEmpty(pair.Key))
                            {
                                SendAlert("Validate Atlas.json: " + atlasFileName, "There is an empty Sprite key with value " + pair.Value);
                            }
                        }
                    }
                    else
                        SendAlert("Validate Atlas.json: " + atlasFileName, "There were no sprite information");
                }
                else
                    SendAlert("Validate Atlas.json: " + atlasFileName, "There were no sprite information");
            }
        }

        public void ValidateScene(SceneData data, string sceneFileName)
        {
            if (ReaderUtils.IsTCSimulator())
            {
                // A scene without ambient sound is fine, but one that is present needs a file
                // name.
                if(data.ambientSound != null)
                {
                    if(string.IsNullOrEmpty(data.ambientSound.fileName))
                    {
                        SendAlert("Validate Scene.json: " + sceneFileName, "Ambientsound contained no file information"); 
                    }
                }

                if (data.navigation != null)
                {
                    // The three navigation entries go through ValidateAtlasEntry, which ignores
                    // null entries.
                    ValidateAtlasEntry(data.navigation.menuNavigationButton, sceneFileName, "menuNavigationButton");
                    ValidateAtlasEntry(data.navigation.nextNavigationButton, sceneFileName, "nextNavigationButton");
                    ValidateAtlasEntry(data.navigation.previousNavigationButton, sceneFileName, "previousNavigationButton");
                }

                if (data.sceneAnimations != null)
                {
                    foreach(SceneData.SceneAnimation anim in data.sceneAnimations)
                    {
                        // Both names are checked independently, so an animation with neither name
                        // gives two warnings.
                        if(string.IsNullOrEmpty(anim.animName))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "sceneAnimation with nodeName " + anim.nodeName + " contained no animationName information");
                        }
                        if(string.IsNullOrEmpty(anim.nodeName))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "sceneAnimation with animationName " + anim.animName + " contained no nodeName information"); 
                        }
                    }
                }

                // Unity's Vector2 equality is approximate, so a region whose components are
                // extremely close to zero also counts as 0.
                if (data.screenRegion == Vector2.zero)
                {
                    SendAlert("Validate Scene.json: " + sceneFileName, "ScreenRegion was 0");
                }

                if (data.children != null)
                {
                    // Each top-level child starts a depth-first walk through ValidateChild, which
                    // recurses into its own children.
                    for (int i = 0; i < data.children.Count; i++)
                        ValidateChild(data.children[i], sceneFileName);
                }
            }
        }

        /// <summary>
        /// Validates one node and then its whole subtree; the recursion goes as deep as the
        /// children are nested in the JSON.
        /// </summary>
        private void ValidateChild(SceneData.Child data, string sceneFileName)
        {
            if(data.animations != null)
            {
                // Every animation on the node is checked for its name, speech link, physics sizes,
                // keyframe properties and sounds.
                foreach(SceneData.Animation anim in data.animations)
                {
                   if(string.IsNullOrEmpty(anim.name))
                    {
                        SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an animation with no name");
                    }

                    // A next-speech link needs both an animation name and a node name.
                    if(anim.nextSpeech != null)
                    {
                        if(string.IsNullOrEmpty(anim.nextSpeech.animName))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an nextSpeech with no animationName");
                        }
                        if(string.IsNullOrEmpty(anim.nextSpeech.nodeName))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an nextSpeech with no nodeName");
                        }
                    }

                    if(anim.physics != null)
                    {
                        // Which sizes are checked depends on shapeType. 1 needs nonzero height and
                        // width, 0 needs a nonzero radius, and other values skip these checks. The
                        // comparisons are exact against 0f.
                        if(anim.physics.heightUnits == 0f && anim.physics.shapeType == 1)
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an physicObject with Height Units = 0");
                        }
                        if (anim.physics.widthUnits == 0f && anim.physics.shapeType == 1)
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an physicObject with Width Units = 0");
                        }
                        if (anim.physics.radiusUnits == 0f && anim.physics.shapeType == 0)
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an physicObject with Radius Units = 0");
                        }
                    }

                    if(anim.properties != null)
                    {
                        foreach(KeyValuePair<string,List<SceneData.Keyframe>> pair in anim.properties)
                        {
                            // An unknown property key is reported, but its keyframes are still
                            // checked below.
                            if(!ValidateAnimPropertyKey(pair.Key))
                            {
                                SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an Animation Property that is not valid: " + pair.Key);
                            }

                            // A null keyframe list and an empty one produce the same "no keys"
                            // warning.
                            if(pair.Value != null)
                            {
                                if(pair.Value.Count != 0)
                                {
                                    // Only Image properties require each keyframe to name an atlas
                                    // and a frame.
                                    if(pair.Key == "Image")
                                    {
                                       foreach(SceneData.Keyframe keyframe in pair.Value)
                                        {
                                            if(string.IsNullOrEmpty(keyframe.atlas))
                                            {
                                                SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an sprite animation property with no atlas information");
                                            }
                                            if (string.IsNullOrEmpty(keyframe.frameName))
                                            {
                                                SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an sprite animation property with no frameName information");
                                            }
                                        }
                                    }
                                }
                                else
                                    SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an Animation Property that has no keys: " + pair.Key);
                            }
                            else
                                SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an Animation Property that has no keys: " + pair.Key);
                        }
                    }

                    if(anim.sounds != null)
                    {
                        // A sound list that is present but empty is reported; null means the
                        // animation has no sounds.
                        if(anim.sounds.Count > 0)
                        {
                            foreach(SceneData.AnimationSound sound in anim.sounds)
                            {
                                if(string.IsNullOrEmpty(sound.fileName))
                                {
                                    SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an Animation Sound with an empty fileName");
                                }
                            }
                        }
                        else
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an Animation Sound with no information");
                    }

                    // A speech sound is optional, but one that is present needs a file name.
                    if(anim.speechSound != null)
                    {
                        if(string.IsNullOrEmpty(anim.speechSound.fileName))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an Animation Speech Sound with an empty fileName");
                        }
                    }
                }
            }

            // Runs for every node after its animations. A null nodeType also fails, because a null
            // string matches no case.
            if(!ValidateNodeType(data.nodeType))
            {
                SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained a Nodetype that is not valid: " + data.nodeType);
            }

            if(string.IsNullOrEmpty(data.name))
            {
                SendAlert("Validate Scene.json: " + sceneFileName, "Contained an child with empty name");
            }

            if(data.touchInfo != null)
            {
                var touch = data.touchInfo;
                // A negative mode skips the check; zero or above requires at least one entry in
                // the matching list.
                if(touch.mode >= 0)
                {
                    if(touch.animations == null || touch.animations.Count == 0)
                    {
                        SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an touchevent for animation with no animation information");
                    }
                }

                if(touch.soundMode >= 0)
                {
                    if(touch.sounds == null || touch.sounds.Count == 0)
                    {
                        SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an touchevent for sound with no sound information");
                    }
                }
            }

            // The type-specific checks below compare nodeType case-sensitively, so a node whose
            // type failed validation matches none of them.
            if(data.nodeType == "LHSprite")
            {
                if (string.IsNullOrEmpty(data.atlas))
                {
                    SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an sprite animation property with no atlas information");
                }
                if (string.IsNullOrEmpty(data.frameName))
                {
                    SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an sprite animation property with no frameName information");
                }
            }

            if(data.nodeType == "LHBitmapFontText")
            {
                // Null blocks are accepted, but each block present needs both an atlas and a frame
                // name.
                if (data.blocks != null)
                {
                    foreach(SceneData.TextBlock block in data.blocks)
                    {
                        if (string.IsNullOrEmpty(block.atlas))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an textblock with no atlas information");
                        }
                        if (string.IsNullOrEmpty(block.frameName))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an textblock with no frameName information");
                        }
                    }
                }
            }

            if(data.nodeType == "LHBitmapFontTextBlade")
            {
                if (data.blocks != null)
                {
                    foreach (SceneData.TextBlock block in data.blocks)
                    {
                        if (string.IsNullOrEmpty(block.atlas))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an textblock with no atlas information");
                        }
                        if (string.IsNullOrEmpty(block.frameName))
                        {
                            SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained an textblock with no frameName information");
                        }
                    }
                }
                
                // All three textblade entries are labelled "<name> Textblade" in their messages;
                // ValidateAtlasEntry also skips nulls itself.
                if(data.background != null)
                {
                    ValidateAtlasEntry(data.background, sceneFileName, data.name + " Textblade");
                }
                if (data.openButton != null)
                {
                    ValidateAtlasEntry(data.openButton, sceneFileName, data.name + " Textblade");
                }
                if (data.closeButton != null)
                {
                    ValidateAtlasEntry(data.closeButton, sceneFileName, data.name + " Textblade");
                }
            }

            if(data.nodeType == "LHBezier")
            {
                // A bezier needs at least one point; a null list counts as empty.
                if(data.points == null || data.points.Count == 0)
                {
                    SendAlert("Validate Scene.json: " + sceneFileName, "Child: " + data.name + " contained a bezier curve with no points");
                }
            }

            // Recurses only after all checks on this node, so a parent's warnings are logged
            // before its descendants'.
            if (data.children != null)
            {
                for (int i = 0; i < data.children.Count; i++)
                    ValidateChild(data.children[i], sceneFileName);
            }
        }

        void ValidateAtlasEntry(SceneData.AtlasEntry data, string sceneFileName, string locationInFile)
        {
            // Null entries are skipped, so callers may pass optional atlas entries without
            // checking them first.
            if (data != null)
            {
                if (string.IsNullOrEmpty(data.atlas))
                {
                    SendAlert("Validate Scene.json: " + sceneFileName, "Atlas entry in " + locationInFile + " contained no atlas information");
                }

                if (string.IsNullOrEmpty(data.frameName))
                {
                    SendAlert("Validate Scene.json: " + sceneFileName, "Atlas entry in " + locationInFile + " contained no frameName information");
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the allowed property names; anything else, including
        /// null, returns false.
        /// </summary>
        bool ValidateAnimPropertyKey(string key)
        {
            switch (key)
            {
                case "PathMovement":
                case "Scale":
                case "Audio:":
                case "Speech":
                case "Opacity":
                case "Rotation":
                case "Position":
                case "Image":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The same exact match, here for the node types that ValidateChild handles.
        /// </summary>
        bool ValidateNodeType(string key)
        {
            switch (key)
            {
                case "LHSprite":
                case "LHNode":
                case "LHBitmapFontText":
                case "LHBitmapFontTextBlade":
                case "LHBezier":
                    return true;
                default:
                    return false;
            }
        }
    }
}
