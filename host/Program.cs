using System;

/// <summary>
/// The start: boots the game and reads one command a line from standard input (see README).
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameHost host = new GameHost(Console.Out);
		host.Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.Out.WriteLine("> " + line);
			if (!host.Execute(line)) break;
		}
	}
}
