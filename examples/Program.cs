/*
 * Exits with 0 after running the chosen example. An unknown or missing name prints the usage line
 * and exits with 1. Everything after the first argument is handed to the example.
 */
using System;

// Picks one part's short example by the first argument.
string part = args.Length > 0 ? args[0] : "";
string[] rest = args.Length > 0 ? args[1..] : args;
switch (part)
{
	case "galvetor": GalveTorExample.Run(rest); break;
	case "bridetra": BrideTraExample.Run(rest); break;
	case "guandan": GuanDanExample.Run(rest); break;
	case "ver": VerExample.Run(rest); break;
	case "wakeng": WakengExample.Run(rest); break;
	default:
		Console.WriteLine("usage: dotnet run --project examples -- <galvetor|bridetra|guandan|ver|wakeng>");
		return 1;
}
return 0;
