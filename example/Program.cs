using System;

// dotnet run --project example [-- SEED]: builds the scene, runs one frame, then one command a line.
Scene.Start(args.Length > 0 ? int.Parse(args[0]) : null);

string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
