// The start: it does the Unity engine's part for the game's scripts (see the README).
using System;
using System.Text;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        Host.Run(Console.In, Console.IsInputRedirected);
        return 0;
    }
}
