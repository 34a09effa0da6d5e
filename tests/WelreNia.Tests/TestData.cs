using System.IO;

namespace WelreNia.Tests
{
	static class TestData
	{
		public static readonly string Root = Find();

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
