/*
 * Loads scene 0, then runs each input line as a command.
 */
using System;
using UnityEngine;

Scenes.Register();
Engine.Load(0);
for (string line; !Engine.Quitting && (line = Console.ReadLine()) != null;)
    Commands.Run(line);
