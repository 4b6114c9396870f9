using System;
using System.IO;
using UnityEngine;
using Xunit;

// What the tests type and read through the host, shared by the test files (they use it with `using static Play;`).
static class Play
{
    // A new save (changed by save), the program up to the main menu, then the battle scene for the level (as Start play opens it).
    public static string Battle(int level, Action save = null, bool demo = false)
    {
        Printed(() => { Engine.Scenes["none"] = () => { }; Application.LoadLevel("none"); });
        Sandbox.NewPersistentFolder();
        Engine.Reset();
        Printed(() => Host.Run(new StringReader("")));
        if (save != null) save();
        Global.CurrentLevelId = level;
        Global.IsDemo = demo;
        Global.loadLevelAudioClipName = "battle1";
        return Printed(() => Application.LoadLevel("map1-1"));
    }

    // The program from a clean engine: Start on the main menu goes through "loading" to the map, then the commands.
    public static string Run(params string[] commands)
    {
        Engine.Reset();
        string all = "click NGUI/MainPanel/StartButton\nwait 1\n" + string.Join("\n", commands);
        return Printed(() => Host.Run(new StringReader(all)));
    }

    // More commands in the running program.
    public static string Type(params string[] commands)
    {
        return Printed(() => { foreach (string c in commands) Host.Command(c); });
    }

    public static string Printed(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString().Replace("\r", "");
    }

    // The lines are among the printed lines, in this order.
    public static void InOrder(string output, params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            at = ("\n" + output).IndexOf("\n" + line + "\n", at, StringComparison.Ordinal);
            Assert.True(at >= 0, "missing in order: " + line + "\n" + output);
            at += line.Length + 1;
        }
    }

    public static string Shown(string path) { return Type("show " + path); }
    public static int Energy() { return ResourceManager.GetResourceList()[0].value; }

    public static void KillAll()
    {
        foreach (UnitCreep creep in GameControl.GetAllCreep()) creep.ApplyDamage(10000);
    }
}
