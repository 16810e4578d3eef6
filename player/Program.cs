// The start: builds the scene, runs frames and takes typed commands, one a line, until quit or the end of input.
using System;
using UnityEngine;

Player.Build();
Engine.RunUntilIdle();
for (string line; (line = Console.ReadLine()) != null && Player.Run(line);) { }
