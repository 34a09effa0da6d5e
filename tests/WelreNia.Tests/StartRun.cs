using System;
using System.Diagnostics;
using System.IO;

namespace WelreNia.Tests
{
	// Runs the start as a user would: a book folder, options, and commands on standard input.
	static class StartRun
	{
		public static string Run(string commands, string book = "book", params string[] options)
		{
			string data = Array.IndexOf(options, "--data") >= 0 ? null : NewDataFolder();
			ProcessStartInfo info = new ProcessStartInfo("dotnet")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = Path.GetDirectoryName(Path.GetDirectoryName(TestData.Root)),
			};
			info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "WelreNia.Start.dll"));
			info.ArgumentList.Add(Path.Combine(TestData.Root, book));
			foreach (string option in options)
			{
				info.ArgumentList.Add(option);
			}
			if (data != null)
			{
				info.ArgumentList.Add("--data");
				info.ArgumentList.Add(data);
			}
			using (Process process = Process.Start(info))
			{
				var error = process.StandardError.ReadToEndAsync();
				process.StandardInput.Write(commands.Replace(';', '\n') + "\n");
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
				{
					throw new Exception("start exited with " + process.ExitCode + ": " + error.Result + output);
				}
				return output;
			}
		}

		public static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "welrenia-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
