// The start: boots the game in the host and reads commands, one a line, from standard input or from the file given.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Boot(Host.SaveFolder(), Host.StreamingAssets());
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (args.Length > 0) Console.WriteLine("> " + line);
			if (!Host.Execute(line, Console.Out)) break;
		}
		return 0;
	}
}
