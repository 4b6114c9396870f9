// The start: it does the Unity engine's part for the game's scripts (see the README).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        throw new NotImplementedException("Start");
    }
}
