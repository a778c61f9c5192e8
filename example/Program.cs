using System;
using System.Linq;

/// <summary>
/// The start: `dotnet run --project example` flies the dragon, `-- bat` the bat.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		Host.Start (args.Contains ("bat"));
		Console.WriteLine ("Type: click NAME, drag NAME X Y, drop NAME, press BUTTON, release BUTTON, wait SECONDS, look");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			var answer = Host.Do (line);
			if (answer != "")
				Console.WriteLine (answer);
		}
	}
}
