// The engine's part of the reader: sets the stand-in up, builds the reader's scene, opens the book
// given on the command line and runs frames while it reads commands from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace WelreNia.Start
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string book = null, data = null, cover = null;
			// The screen defaults to 2048 by 1536 unless --screen gives another size.
			int width = 2048, height = 1536;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--screen" && i + 1 < args.Length)
				{
					// A value such as "1024x768" splits into width 1024 and height 768; a value
					// with no 'x' leaves size[1] out of range and throws.
					string[] size = args[++i].Split('x');
					width = int.Parse(size[0]);
					height = int.Parse(size[1]);
				}
				else if (args[i] == "--data" && i + 1 < args.Length)
				{
					data = args[++i];
				}
				else if (args[i] == "--cover" && i + 1 < args.Length)
				{
					cover = Path.GetFullPath(args[++i]);
				}
				else
				{
					// Any other argument becomes the book folder, including a flag that has no
					// value after it, and a later one replaces an earlier one.
					book = args[i];
				}
			}
			if (book == null)
			{
				Console.Error.WriteLine("usage: start <folder holding cymevex/> [--screen WxH] [--data DIR] [--cover IMAGE]");
				return 2;
			}
			Setup(book, data, width, height);
			// Setup must run first: it makes streamingAssetsPath the book folder, so this path is
			// the cymevex folder inside the book.
			ReaderScene.Build(Path.Combine(Application.streamingAssetsPath, "cymevex"), cover == null ? null : new WWW(cover).texture);
			Commands.Run(Console.In, Console.Out);
			return 0;
		}

		public static void Setup(string book, string data, int width, int height)
		{
			// The invariant culture is set both as the default for new threads and on the current
			// thread.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			Screen.SetResolution(width, height, true);
			Application.streamingAssetsPath = Path.GetFullPath(book);
			// Without --data, saved data goes to welrenia-data in the temp folder; the next lines
			// create it if it is missing.
			Application.persistentDataPath = Path.GetFullPath(data ?? Path.Combine(Path.GetTempPath(), "welrenia-data"));
			Application.dataPath = AppContext.BaseDirectory;
			Directory.CreateDirectory(Application.persistentDataPath);
			Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
			EngineLoop.FrameRate = 30;
		}
	}
}
