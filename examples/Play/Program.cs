// The program's start: loads the main menu and runs the commands given as arguments, then those typed on standard input.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("PLAY_PREFS");
		if (string.IsNullOrEmpty(prefs))
		{
			prefs = Path.Combine(AppContext.BaseDirectory, "play.prefs");
		}
		Driver.Start(prefs);
		foreach (string arg in args)
		{
			if (!RunAll(arg))
			{
				return;
			}
		}
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!RunAll(line))
			{
				return;
			}
		}
	}

	// Runs the commands of one text (split on ';' and newlines); false after "quit".
	static bool RunAll(string text)
	{
		foreach (string command in text.Split(';', '\n', '\r'))
		{
			if (command.Trim() == "quit")
			{
				return false;
			}
			string result = Driver.Run(command);
			if (result.Length > 0)
			{
				Console.WriteLine(result);
			}
		}
		return true;
	}
}
