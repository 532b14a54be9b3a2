using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new game, through the example's scene, with a save file of its own.
public abstract class Play
{
	protected readonly StringWriter log = new StringWriter();
	protected readonly string saveFile = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".json");
	protected Game game;

	protected Play()
	{
		Engine.output = log;
		game = Game.Start(saveFile);
	}

	protected BattleManager btl { get { return game.btl; } }
	protected string Screen { get { return game.Screen(); } }

	// Runs the commands and returns the lines the game wrote meanwhile.
	protected string Do(params string[] commands)
	{
		int start = log.ToString().Length;
		foreach (var command in commands) game.Command(command);
		return log.ToString().Substring(start);
	}

	// Title tap, then the girl's entrance: the battle is on.
	protected void Battle()
	{
		Do("tap", "wait 1.1");
		Assert.True(btl.btlOn);
	}

	protected static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }
}
