// The start: plays the Unity player's part. It builds the scene, then carries out one command a
// line until the input ends or the game quits.
using System;
using UnityEngine;

Scene scene = Scene.Build ().Start ();
Console.Write (scene.Status ());
string line;
while (!Application.quitting && (line = Console.ReadLine ()) != null) {
	try {
		Console.Write (scene.Do (line));
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) {
		Console.WriteLine ("unknown command: " + line);
	}
}
