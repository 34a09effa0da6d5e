using Apis.ARFW;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using WelreNia;

namespace WelreNia
{
/// Universal function set which is accessable from anywhere.
/** Includes a bunch of useful function for everything from vector calculation, to platform specific adjustments */
public static class ReaderUtils
{
	/// <summary>
	/// Empty means no process is being timed yet, so the next PrintTimeNeeded call only starts a
	/// measurement and logs nothing.
	/// </summary>
	private static string lastProcess = string.Empty;

    /// Unity mathematical and loop operations are never perfect.
    /** Therefore, near to zero values (lesser than floatingPrecision) are set to zero. */
    public const float floatingPrecision = 0.001f;

    private static int constructionFrames;
    private static System.DateTime constructionTime;

    /// Returns a normalized vector3 axis of an axis enum type
    public static Vector3 GetAxis(Axis refAxis)
    {
        switch (refAxis)
        {
            case Axis.down:
                return Vector3.down;
            case Axis.forward:
                return Vector3.forward;
            case Axis.back:
                return Vector3.back;
            case Axis.left:
                return Vector3.left;
            case Axis.right:
                return Vector3.right;
            default:
                return Vector3.up;
        }
    }

    /// Prints time since last call of method and remebers context for that print if context was passed
    public static void PrintTimeNeeded(string process)
    {
        // The first call, and any call after one that passed an empty string, only records the
        // start point.
        if (ReaderUtils.lastProcess != string.Empty)
        {
            // Minutes, seconds and milliseconds are printed without hours, so a span of one hour
            // or more reads as shorter than it was.
            TimeSpan span = System.DateTime.Now.Subtract(ReaderUtils.constructionTime);
            Debug.Log(Time.frameCount + "Finished " + ReaderUtils.lastProcess + " Frames needed: " + (Time.frameCount - ReaderUtils.constructionFrames) + " Time needed: " + span.Minutes + "m " + span.Seconds + "s " + span.Milliseconds + "ms");
        }

        // The frame count, the time and the name are stored together, so each log covers exactly
        // the span between two consecutive calls.
        ReaderUtils.constructionFrames = Time.frameCount;
        ReaderUtils.constructionTime = System.DateTime.Now;
        ReaderUtils.lastProcess = process;
    }

    //returns screen size in inch
    public static float ScreenInch()
    {
        // Diagonal in pixels divided by dpi: 1080x1920 at 440 dpi gives about 2203 / 440 = 5.0
        // inches. Screen.dpi can be 0 on some devices, which makes the result Infinity.
        int dx = Screen.width * Screen.width;
        int dy = Screen.height * Screen.height;
        int ds = dx + dy;
        float sq = Mathf.Sqrt(ds);
        
        return sq / Screen.dpi;
    }

    public static string PrepareFilePath(string originalFilePath)
    {
        string tempFilePath = originalFilePath;

        // Spaces are only escaped when IsRunning reports the iPhone player.
        if (IsRunning(RuntimePlatform.IPhonePlayer))
        {
            tempFilePath = tempFilePath.Replace(" ", "%20");
        }
        if (!tempFilePath.StartsWith("file://") && !tempFilePath.StartsWith("jar:"))
        {
            tempFilePath = "file://" + tempFilePath;
        }
        return tempFilePath;
    }

    ///Basic AR Supported by Device Check
    /** Will return false on Android devices with an Intel processor and on devices without a back facing camera.*/
    public static bool IsDeviceARSupported()
    {
		// In this method "supported" collects reasons against AR, and the result is returned
		// negated at the end.
		bool supported = false;

        if (Application.isEditor) return true;

        if (Application.platform == RuntimePlatform.Android)
		{
			// An Android device with an Intel processor marks the device as not supported.
			supported = SystemInfo.processorType.Contains ("Intel");
		}
			
        WebCamDevice [] devices = WebCamTexture.devices;
        // With no cameras found, the device counts as not supported.
        if (devices == null || devices.Length == 0)
        {
            supported = true;
        }
        bool frontCamAvailable = false;
        // Despite its name, frontCamAvailable becomes true when a camera that is not front facing
        // is found.
        foreach (WebCamDevice cam in devices)
        {
            if (!cam.isFrontFacing)
            {
                frontCamAvailable = true;
            }
        }
        if (!frontCamAvailable)
        {
            supported = true;
        }
        return !supported;
    }

    /// Unity Translation equals Simulator/Design translation
    public static Vector3 ConvertPositionValueToUnity(Vector3 dataPosition)
	{
		// Y and Z are flipped, and each component within floatingPrecision of zero becomes 0. For
		// example (1, 2, 0.0005) becomes (1, -2, 0).
		return new Vector3(ReaderUtils.NearZeroCheck(dataPosition.x), ReaderUtils.NearZeroCheck(-dataPosition.y), ReaderUtils.NearZeroCheck(-dataPosition.z));
	}

	/// Converts position value to global point in unity world
	public static Vector3 ConvertPositionValueToGlobalUnity(Vector3 dataPosition, Transform sceneRoot)
	{
		Vector3 convertedToUnityPosition =  ConvertPositionValueToUnity(dataPosition);
		convertedToUnityPosition = sceneRoot.TransformPoint(convertedToUnityPosition);

		// TransformPoint can overflow to Infinity, so infinite components are replaced with finite
		// extremes.
		return CheckVectorForExtremes(convertedToUnityPosition);
	}

    /// Inverse values for Y and Z are needed to correlate with the simulators default display
    public static Vector3 ConvertPositionValueToTC(Vector3 dataPosition)
    {
        // The same Y and Z flip as the Unity conversion; the mapping is its own inverse, but no
        // near-zero snapping is done here.
        return new Vector3(dataPosition.x, -dataPosition.y, -dataPosition.z);
    }

	/// Converts a global point in unity world to a position value in scene space of the TC world
	public static Vector3 ConvertPositionValueToGlobalTC(Vector3 dataPosition, Transform sceneRoot)
	{
		// The Unity world point is first brought into the scene root's space, and the axes are
		// flipped after that; the order matters.
		Vector3 convertedToTCPosition =  sceneRoot.InverseTransformPoint(dataPosition);

		return ConvertPositionValueToTC(convertedToTCPosition);
	}

    /// Converts position value to local point in node space in TC world
    /** Scenes are separate TC worlds, so they are a node type as well as any other sub node */
    public static Vector3 ConvertPositionValueToLocalTC(Vector3 dataPosition, Transform nodeRoot)
    {
        Vector3 convertedToTCPosition = nodeRoot.InverseTransformPoint(dataPosition);

        return ConvertPositionValueToTC(convertedToTCPosition);
    }

    /// Inverse Y is needed due to Unity's return anchor values
    public static Vector3 ConvertAnchorValueToTC(Vector3 anchor)
    {
        // Y is mirrored around 1 (y' = 1 - y), so 0.25 becomes 0.75 and 0 becomes 1. Applying it
        // twice gives the original value.
        return new Vector3(anchor.x, anchor.y * -1 + 1, anchor.z);
    }

    /// Inverse Y is needed due to the default anchor values of the design data
    public static Vector3 ConvertAnchorValueToUnity(Vector3 anchor)
    {
        return new Vector3(anchor.x, anchor.y * -1 + 1, anchor.z);
    }

    public static float ParseToFloat(string strNumber)
    {
        float number;

        // Parsing uses the invariant culture, so the point is always the decimal separator. Input
        // that cannot be parsed, including null, returns 0 and cannot be told apart from a real 0.
        if (float.TryParse(strNumber, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
        {
            return number;
        }
        else
        {
            return 0;
        }
    }

    /// Converting the design data's x.y.z.w quaternion to Unity's convention
	public static Quaternion ConvertQuaternionToUnity(Quaternion dataQuaternion)
	{
		// The same Y and Z sign flip as positions, with near-zero snapping on every component;
		// after snapping the quaternion may no longer be exactly unit length.
		Quaternion unityQuaternion = new Quaternion(ReaderUtils.NearZeroCheck(dataQuaternion.x), ReaderUtils.NearZeroCheck(-dataQuaternion.y),
			ReaderUtils.NearZeroCheck(-dataQuaternion.z), ReaderUtils.NearZeroCheck(dataQuaternion.w));
		return  unityQuaternion;
	}

    /// Converting Unity's quaternion to the TC x.y.z.w convention
    public static Quaternion ConvertQuaternionToTC(Quaternion dataQuaternion)
    {
        Quaternion TCQuaternion = new Quaternion(dataQuaternion.x, -dataQuaternion.y, -dataQuaternion.z, dataQuaternion.w);
        return TCQuaternion;
    }

    /// Check if Vector3 components are near zero
    public static Vector3 NearZeroCheck(Vector3 value)
	{
		return new Vector3(NearZeroCheck(value.x), NearZeroCheck(value.y), NearZeroCheck(value.z));
	}

    /// Check if value is near zero
    public static float NearZeroCheck(float value)
    {
        // Both bounds are exclusive, so exactly ±0.001 is kept and ±0.0009 becomes 0.
        if (value < ReaderUtils.floatingPrecision && value > -ReaderUtils.floatingPrecision)
        {
            return 0f;
        }
        return value;
    }

    /// Check if a value of a Vector axis is Infinity (https://docs.unity3d.com/ScriptReference/Vector3.html use .magnitude instead)
	public static Vector3 CheckVectorForExtremes(Vector3 vector)
	{
		return new Vector3(CheckValueForExtremes(vector.x), CheckValueForExtremes(vector.y), CheckValueForExtremes(vector.z));
	}

    /// Check if a vector axis value is Infinity (https://docs.unity3d.com/ScriptReference/Vector3.html use .magnitude instead)
	public static float CheckValueForExtremes(float val)
	{
		float value = val;
		// Infinite values become float.MaxValue or float.MinValue (the most negative float), so
		// later math stays finite.
		if (float.IsPositiveInfinity (value)) 
		{
			value = float.MaxValue;
		}
		if (float.IsNegativeInfinity (value)) 
		{
			value = float.MinValue;
		}
		if (float.IsNaN (value)) 
		{
			// NaN becomes 1, not 0.
			value = 1f;
		}
		return value;
	}

    /// Returns filename, replacing any invalid characters of that filename
    public static string MakeValidFileName(string name)
    {
        string invalidChars = System.Text.RegularExpressions.Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()));
        // The first part matches a run of invalid characters followed by trailing dots at the end,
        // so trailing dots are replaced too. Each run of invalid characters becomes a single "_".
        string invalidReStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
        return System.Text.RegularExpressions.Regex.Replace(name, invalidReStr, "_");
    }

    public static string EscapePath(string original)
    {
        // The path is wrapped in double quotes so it stays one argument even if it contains
        // spaces. Quotes inside the path are not escaped.
        string result = String.Format("\"{0}\"", original);
        return result;
    }

    /// Escapes the '..' reverse a folder e.g. for path arguments ".." is evil
    /** Removes every folder segment containing '..' together with the segment before it */
    public static string EscapeParentFolderSigns(string path)
    {
        string resultPath = string.Empty;
        // A leading "/" gives an empty first segment, which is kept and counts as a segment.
        List<string> folderListing = new List<string>(path.Split(new string[] { "/" }, StringSplitOptions.None));

        for (int i = 0; i < folderListing.Count; i++)
        {
            if (folderListing[i].Contains(".."))
            {
                // After removing the ".." segment, the one before it is removed too; i goes back
                // so the segment that moved into place is checked next.
                folderListing.RemoveAt(i);
                if (i > 0)
                {
                    folderListing.RemoveAt(i - 1);
                    i -= 2;
                }
                else
                {
                    // At index 0 there is no parent to remove; stepping back by one checks the new
                    // first segment.
                    i -= 1;
                }
            }
        }
        for (int i = 0; i < folderListing.Count; i++)
        {
            // Every segment is prefixed with "/", so the result always starts with "/", even for
            // relative input. "a/b/../c" becomes "/a/c".
            resultPath = resultPath + "/" + folderListing[i];
        }

        return resultPath;
    }

    /// Returns true if a device will get the HD (true) or normal model/texture (false).
    public static bool IsHD()
    {
        if (Application.isEditor) return true;

        // A device needs more than 768 MB of memory and a max texture size above 2048. The two
        // branches cover every memory value, so the megapixel branch below is never reached.
        if (SystemInfo.systemMemorySize > 768)
        {
            if (SystemInfo.maxTextureSize > 2048)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (SystemInfo.systemMemorySize <= 768)
        {
            return false;
        }
        else
        {
            float resolutionInMegapixel = Screen.width * Screen.height / 1000000f;

            if (resolutionInMegapixel > 1.5f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool DeviceSupportsCymevex()
    {
        if (SystemInfo.maxTextureSize < 2048) return false;
        return true;
    }

	public static bool IsSceneNumberValid(int sceneNumber, int normalSceneCount, int arSceneCount)
	{
		// Scene numbers are laid out with normal scenes first, at 0..normalSceneCount-1, followed
		// by the AR scenes.
		if(sceneNumber >= 0 && sceneNumber < (normalSceneCount + arSceneCount))
		{
			return true;
		}
		return false;
	}

	public static bool IsSceneNumberValidAndAR(int sceneNumber, int normalSceneCount, int arSceneCount)
	{
		// AR scenes use indices normalSceneCount through normalSceneCount+arSceneCount-1. For
		// example, with 5 normal and 3 AR scenes that is 5 to 7.
		if(IsSceneNumberValid(sceneNumber, normalSceneCount, arSceneCount) && sceneNumber > (normalSceneCount -1) && sceneNumber < (normalSceneCount + arSceneCount))
		{
			return true;
		}
		return false;
	}

	public static bool IsSceneNumberValidAndNormal(int sceneNumber, int normalSceneCount, int arSceneCount)
	{
		if(IsSceneNumberValid(sceneNumber, normalSceneCount, arSceneCount) && sceneNumber < normalSceneCount)
		{
			return true;
		}
		return false;
	}


    /* Sniff if this is under TC */
    public static bool IsTCSimulator()
    {
        return false;
    }

    /* Sniff if this is a Single App */
    public static bool IsSingleApp()
        {
        return true;
    }

    public static bool IsStandaloneOnly()
    {
        // This is true only in standalone desktop players and not in the editor, unlike the
        // OrEditor and AndEditor versions, which use IsRunning.
        return Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer;
    }

    public static bool IsStandaloneOrEditor()
    {
        return IsRunning(RuntimePlatform.OSXPlayer) || IsRunning(RuntimePlatform.WindowsPlayer) || IsRunning(RuntimePlatform.LinuxPlayer);
    }

    public static bool IsMobileOnly()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsMobileAndEditor()
    {
        return IsRunning(RuntimePlatform.Android) || IsRunning(RuntimePlatform.IPhonePlayer);
    }

    public static bool IsRunning(RuntimePlatform platform)
	{
		// The platform answers are fixed in code: only Android reports true, and
		// Application.platform is not checked.
		switch  (platform)
        {
            case RuntimePlatform.Android:
				return true;

			case RuntimePlatform.IPhonePlayer:
				return false;

			case RuntimePlatform.OSXPlayer:
				return false;

			case RuntimePlatform.WindowsPlayer:
				return false;

			case RuntimePlatform.LinuxPlayer:
				return false;

			default:
				return false;
		}
	}

	public static bool MouseIsInScreen()
	{
		return true;
	}
}
}
