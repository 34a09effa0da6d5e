// Stand-in for UnityEngine (engine not shipped): Resources reading assets from a folder on disk (Resources.RootPath).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// The folder that stands for the project's Resources folders; the start sets it.
		public static string RootPath = "Resources";

		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg", ".tga", ".bmp" };
		static readonly string[] AudioExt = { ".wav", ".mp3", ".ogg" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// An image loads as a Texture2D, a sound as an AudioClip; other asset kinds are not on disk and give null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path) || systemTypeInstance == null) return null;
			bool wantsImage = systemTypeInstance.IsAssignableFrom(typeof(Texture2D));
			bool wantsAudio = systemTypeInstance.IsAssignableFrom(typeof(AudioClip));
			if (wantsImage && Find(path, ImageExt, out string image)) return Cached(image, () =>
			{
				var tex = new Texture2D(2, 2);
				if (!tex.LoadImage(File.ReadAllBytes(image))) return null;
				tex.name = Path.GetFileNameWithoutExtension(path);
				return tex;
			});
			if (wantsAudio && Find(path, AudioExt, out string sound)) return Cached(sound, () =>
				AudioDecoding.Decode(File.ReadAllBytes(sound), Path.GetFileNameWithoutExtension(path), AudioType.UNKNOWN, Path.GetExtension(sound)));
			return null;
		}

		static bool Find(string path, string[] extensions, out string file)
		{
			foreach (string ext in extensions)
			{
				file = Path.Combine(RootPath, path + ext);
				if (File.Exists(file)) return true;
			}
			file = null;
			return false;
		}

		static Object Cached(string file, Func<Object> load)
		{
			if (s_Loaded.TryGetValue(file, out Object o) && o) return o;
			o = load();
			if (o != null) s_Loaded[file] = o;
			return o;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.EngineFindAll(type, true); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
