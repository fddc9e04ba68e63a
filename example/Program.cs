// Starts the game: the Menu scene, then one command a line from standard input (see Host).
using System;
using UnityEngine;

Host.Start();
string line;
while (!Engine.HasQuit && (line = Console.ReadLine()) != null) Host.Run(line);
Engine.Quit();
