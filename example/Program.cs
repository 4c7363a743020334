using System;
using System.IO;

namespace Example
{
	static class Program
	{
		/// <summary>dotnet run --project example [FILE]: runs the game on the commands read from FILE or standard input.</summary>
		static int Main(string[] args)
		{
			GameHost host = new GameHost();
			host.Start();
			using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
				host.Run(input);
			host.Stop();
			return 0;
		}
	}
}
