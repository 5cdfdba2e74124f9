using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a load context of its own, so that the game's and the
/// engine stand-in's static state start fresh; commands go in as typed and come back as printed.
/// </summary>
public class Game : AssemblyLoadContext
{
    readonly StringWriter mOutput = new StringWriter();
    readonly Action<string> mCommand;
    int mRead;

    public Game() : base(true)
    {
        Console.SetOut(mOutput);
        Type lProgram = LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Example.dll")).GetType("Program");
        mCommand = lProgram.GetMethod("Command").CreateDelegate<Action<string>>();
        lProgram.GetMethod("Start").Invoke(null, null);
    }

    protected override Assembly Load(AssemblyName pName)
    {
        return pName.Name == "Game" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Game.dll")) : null;
    }

    /// <summary>Carries out the commands, one a line, and returns what was printed since the last call.</summary>
    public string Do(string pCommands)
    {
        foreach (string lLine in pCommands.Split('\n'))
        {
            mCommand(lLine);
        }
        string lPrinted = mOutput.ToString().Substring(mRead);
        mRead += lPrinted.Length;
        return lPrinted;
    }

    /// <summary>The menu clicks that reach player selection.</summary>
    public static string Menu(int pTeam, int pMode)
    {
        return $"click MainMenus.PlayGame\nclick MainMenus.SelectTeam {pTeam}\nwait 1.5\nclick MainMenus.SelectFightingType {pMode}\nwait 1.5";
    }

    /// <summary>The menu clicks and picks that start a match, the fighters spawned.</summary>
    public static string Match(int pTeam, int pMode, params int[] pPicks)
    {
        return Menu(pTeam, pMode) + string.Concat(pPicks.Select(p => "\nclick MainMenus.SelectPlayer " + p)) + "\nwait 3.5";
    }

    public static string[] Opponents(string pPrinted)
    {
        return Regex.Matches(pPrinted, @"(Enemy\w+\(Clone\)) spawned").Select(m => m.Groups[1].Value).ToArray();
    }

    public static void InOrder(string pPrinted, params string[] pParts)
    {
        int lAt = 0;
        foreach (string lPart in pParts)
        {
            lAt = pPrinted.IndexOf(lPart, lAt, StringComparison.Ordinal);
            Assert.True(lAt >= 0, $"'{lPart}' missing or out of order in:\n{pPrinted}");
        }
    }
}
