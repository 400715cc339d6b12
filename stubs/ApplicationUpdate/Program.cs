// Stand-in for ApplicationUpdate.exe, the separate updater program that the dialer's Upgrade menu
// starts from its working folder after closing itself. It updates nothing: it only shows that it
// was started, by printing a line and appending the same line to ApplicationUpdate.log in the
// working folder.
using System;
using System.IO;

internal static class Program
{
    private static void Main(string[] args)
    {
        string line = "ApplicationUpdate stand-in started " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            + " in " + Directory.GetCurrentDirectory();
        Console.WriteLine(line);
        File.AppendAllText(Path.Combine(Directory.GetCurrentDirectory(), "ApplicationUpdate.log"), line + Environment.NewLine);
    }
}
