// The example's start: reads commands from standard input, one a line, and prints the screen after each.
// PLAYERPREFS names the save file (PlayerPrefs.json in the current folder if unset).
using System;

var game = Game.Start(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.json");
Console.WriteLine(game.Screen());
string line;
while ((line = Console.ReadLine()) != null) {
	Console.WriteLine("> " + line);
	bool goOn = game.Command(line);
	if (line.Trim() == "quit") break;
	Console.WriteLine(game.Screen());
	if (!goOn) break;
}
