// The console host: opens the game's windows (`-- 2` for two), then types each line of standard input
// into them as a player would; each line runs one frame of every window.
using System;

int windows = args.Length > 0 ? int.Parse(args[0]) : 1;
var host = new Host(windows);
Console.WriteLine("Survival War: " + windows + " window(s). Commands: click, hover, type, press, hold, release, mouse, wait, show; 'N: command' for window N.");
string line;
while ((line = Console.ReadLine()) != null)
{
	string output = host.Command(line);
	if (output != "") Console.WriteLine(output);
}
