using System;

/// <summary>
/// The start: builds the scenes, then reads the player's clicks as typed lines until the end of input
/// or until the game quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var host = new Host(Console.Out);
		Console.WriteLine(host.Screen());
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			host.Run(line);
		}
	}
}
