using System;
using UnityEngine;
// Starts the game, then reads one command a line and prints the screen after each; Unity saves PlayerPrefs on quit.
Scene scene = new Scene();
Console.WriteLine(scene.Show());
string line;
while ((line = Console.ReadLine()) != null) {
	if (line.Trim().Length > 0) {
		Console.WriteLine("> " + line);
		Console.WriteLine(scene.Do(line));
	}
}
PlayerPrefs.Save();
