using System;
using UnityEngine;

// dotnet run --project example [-- SEED]: builds the scene, runs one frame, then one command a line.
Scene.Build();
if (args.Length > 0)
{
    UnityEngine.Random.InitState(int.Parse(args[0]));
}
Engine.Frame();

string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
