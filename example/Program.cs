/*
 * The start: runs the game from the named scene (default "MainMenu") on input lines read from
 * standard input, until the input ends or Quit is pressed.
 */
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "MainMenu";
        if (!Host.Start(scene))
        {
            Console.Error.WriteLine("unknown scene " + scene + "; the scenes are MainMenu, \"Level 1\", \"Level 2\", \"Level 3\" and Credits");
            return 1;
        }
        Console.WriteLine(Host.Status());
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        return 0;
    }
}
