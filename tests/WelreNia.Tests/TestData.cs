using System;
using System.IO;

namespace WelreNia.Tests
{
	static class TestData
	{
		public static readonly string Root = Find();

		// A copy of a book under tests/data, in a temp folder of the given name, with one of its
		// cymevex/ files edited for a case.
		public static string CopyBook(string book, string name, string fileName, Func<string, string> edit)
		{
			string from = Path.Combine(Root, book);
			string to = Path.Combine(Path.GetTempPath(), "welrenia-tests", name);
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(to, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target, true);
			}
			string edited = Path.Combine(to, "cymevex", fileName);
			File.WriteAllText(edited, edit(File.ReadAllText(edited)));
			return to;
		}

		static string Find()
		{
			string dir = System.AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "tests", "data")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			return Path.Combine(dir, "tests", "data");
		}
	}
}
