using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Feeds the example the lines a player types and gives back what it printed.
/// </summary>
static class Play
{
    public static string Run(params string[] lines)
    {
        var output = new StringWriter();
        Program.Run(new StringReader(string.Join("\n", lines)), output);
        return output.ToString();
    }

    /// <summary>
    /// Starts a new game first.
    /// </summary>
    public static string Game(params string[] lines)
    {
        return Run(new[] { "press Space", "press Return", "wait 2" }.Concat(lines).ToArray());
    }

    /// <summary>
    /// The lines that open the console, type a command and run it.
    /// </summary>
    public static string[] Console(string command)
    {
        return new[] { "press BackQuote", "type " + command, "press Return" };
    }

    public static string[] Then(this string[] first, params string[] more)
    {
        return first.Concat(more).ToArray();
    }

    /// <summary>
    /// What printed after the given line, to check what one step showed.
    /// </summary>
    public static string After(this string output, string line)
    {
        int at = output.LastIndexOf(line);
        return at < 0 ? "" : output.Substring(at + line.Length);
    }
}
