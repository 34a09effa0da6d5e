/*
 * Launches the start program as a child `dotnet` process on a book folder under the test data root
 * and drives it through standard input, one command per line. Run writes every command at once,
 * then Finish closes input so the program ends and returns all it printed. Send instead lets a
 * test act between commands. Standard error is gathered on a background callback, so it can go
 * into the exception thrown on a non-zero exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace WelreNia.Tests
{
	// Runs the start as a user would: a book folder, options, and commands on standard input.
	sealed class StartRun : IDisposable
	{
		readonly Process process;
		readonly StringBuilder error = new StringBuilder();

		public StartRun(string book, string[] options)
		{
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
			// Without an explicit `--data`, each run gets its own new empty folder, so saved state
			// from other runs cannot reach it.
			if (Array.IndexOf(options, "--data") < 0)
			{
				info.ArgumentList.Add("--data");
				info.ArgumentList.Add(NewDataFolder());
			}
			process = Process.Start(info);
			process.ErrorDataReceived += (sender, e) => error.AppendLine(e.Data);
			process.BeginErrorReadLine();
		}

		public static string Run(string commands, string book = "book", params string[] options)
		{
			using (StartRun run = new StartRun(book, options))
			{
				// Semicolons become line breaks; the final newline ends the last command.
				run.process.StandardInput.Write(commands.Replace(';', '\n') + "\n");
				return run.Finish();
			}
		}

		// Sends the commands, then waits until the start has run them (a `screen` answers).
		public string Send(string commands)
		{
			process.StandardInput.Write(commands.Replace(';', '\n') + "\nscreen\n");
			process.StandardInput.Flush();
			StringBuilder output = new StringBuilder();
			string line;
			// Stops at the `screen ` header, which is read and dropped; the dump lines after it
			// stay unread in the stream.
			while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("screen "))
			{
				output.AppendLine(line);
			}
			return output.ToString();
		}

		// End of input quits the start; returns what it printed since.
		public string Finish()
		{
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			if (process.ExitCode != 0)
			{
				throw new Exception("start exited with " + process.ExitCode + ": " + error + output);
			}
			return output;
		}

		public void Dispose()
		{
			process.Dispose();
		}

		public static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "welrenia-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
