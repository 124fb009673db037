// Starts the game as Unity would and reads commands, one a line, from standard input (see README.md).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = args.Length > 1 && args[0] == "--data" ? args[1] : Path.Combine(Environment.CurrentDirectory, "data");
        Host host = new Host(Path.GetFullPath(data));
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(host.Run(line));
        }
        return 0;
    }
}
