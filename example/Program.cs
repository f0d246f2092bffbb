using System;

/// <summary>
/// The start: loads the scene, then plays one typed command a line and prints the status after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var scene = new Scene();
		Console.WriteLine(scene.Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			try { scene.Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
			Console.WriteLine(scene.Status());
		}
	}
}
