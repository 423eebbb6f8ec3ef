// The start: plays the host's part. It loads the game scene, then reads one line at a time, a
// button's name or "wait S", and prints what the screen shows after each.
using System;
using System.Globalization;

public static class Program
{
    public static void Main()
    {
        GameScene.Load();
        Console.WriteLine(GameScene.Screen());
        string line;
        while (!GameScene.menuAsked && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "") continue;
            Console.WriteLine("> " + line);
            if (line.StartsWith("wait ")) GameScene.Wait(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
            else if (!GameScene.Press(line)) Console.WriteLine("no button \"" + line + "\" on the screen");
            Console.WriteLine(GameScene.menuAsked ? "The menu (level 0) is asked for: it holds none of these scripts, so the example ends." : GameScene.Screen());
        }
    }
}
