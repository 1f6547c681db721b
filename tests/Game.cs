using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the example host from scene 0, played with its own commands.
/// </summary>
public sealed class Game
{
    public const string Shot = "click 960 200\nwait 0.24\nrelease 960 700";
    public const string Basket = "trigger \"Ball(Clone)\" \"Upper Hoop\"\ntrigger \"Ball(Clone)\" \"Lower Hoop\"";
    // The ball dissolves 3 s after the shot, fades for 1 s, and the next may shoot 0.1 s after.
    public const string NextBall = "wait 4.2";

    private readonly StringWriter output = new StringWriter();

    public Game(params string[] commands)
    {
        Console.SetOut(output);
        Host.Start();
        Play(commands);
    }

    public static Game Menu(params string[] commands) => new Game("click 1 1\nwait 0.02\n" + string.Join("\n", commands));

    public static Game Match(params string[] commands) => Menu("call Menu NewGame 2\nwait 0.22\n" + string.Join("\n", commands));

    public string Output => output.ToString();

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Play(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in string.Join("\n", commands).Split('\n')) Host.Command(command);
        return Output.Substring(start);
    }

    public string Show(string name) => Play($"show \"{name}\"");

    /// <summary>The number that follows the text in what show printed.</summary>
    public float Value(string name, string before) =>
        float.Parse(Regex.Match(Show(name), Regex.Escape(before) + @"(-?[\d.E-]+)").Groups[1].Value, CultureInfo.InvariantCulture);
}
