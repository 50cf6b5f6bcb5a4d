using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the player in-process: a scene, commands, and what it printed.</summary>
public static class PlayerRun
{
	public static string Play(string commands, params string[] args)
	{
		var output = new StringWriter();
		Program.Run(args, new StringReader(commands), output);
		return output.ToString();
	}
}
