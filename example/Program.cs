/*
 * Starts the game on the stand-in engine and reads the console commands from stdin, one a line,
 * until "quit", the end of input or Application.Quit.
 */
using System;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null && GameHost.Command(line)) { }
    }
}
