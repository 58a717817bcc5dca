// The start: `dotnet run --project host`, then commands one a line on standard input (see README).
using System;

public static class Program
{
	public static void Main()
	{
		HostSession s = new HostSession();
		Console.WriteLine("Started at " + s.Scene + ". Commands: show, tap X Y, button LABEL, cell X Y, nest N, wait S, drag X1 Y1 X2 Y2, quit");
		for (string line; (line = Console.ReadLine()) != null; )
		{
			string r = s.Command(line);
			if (r.Length > 0) Console.WriteLine(r);
			if (line.Trim().ToLowerInvariant() == "quit") break;
		}
	}
}
