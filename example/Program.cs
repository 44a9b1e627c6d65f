using System;

// The start: plays the game from commands on standard input, one a line, printing a status line
// after each. The optional argument is the PlayerPrefs file.
Host.Setup(args.Length > 0 ? args[0] : "playerprefs.txt");
Console.WriteLine(Host.Status());
string line;
while ((line = Console.ReadLine()) != null)
	if (line.Trim().Length > 0)
		try { Console.WriteLine(Host.Do(line)); }
		catch (Exception e) { Console.WriteLine("error: " + e.Message); }
