using System;

/// <summary>
/// Starts a scene by name (combat, pen or range) and runs it for a number of simulated seconds.
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "combat";
		float seconds = args.Length > 1 ? float.Parse (args[1], System.Globalization.CultureInfo.InvariantCulture) : 30f;
		switch (scene) {
			case "combat":
				CombatScene.Show (seconds);
				return 0;
			case "pen":
				PenScene.Show (seconds);
				return 0;
			case "range":
				RangeScene.Show (seconds);
				return 0;
			default:
				Console.Error.WriteLine ("usage: dotnet run --project example -- combat|pen|range [seconds]");
				return 1;
		}
	}
}
