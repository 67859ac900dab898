using System;

/// <summary>
/// The start: builds the scene table, loads scene N (0 when not given) and reads commands from
/// standard input, one a line, until it ends.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Commands.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Commands.Run(line));
    }
}
