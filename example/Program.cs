// The start: builds the scene, sets PlayerPrefs "id" from the first argument (--log turns TiaoShi's log
// on), runs Init, then takes one tap a line from standard input and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;

if (args.Length == 0)
{
    Console.WriteLine("usage: example <customer id> [--log]");
    return 1;
}
PlayerPrefs.SetString("id", args[0]);
Scene scene = new Scene(args.Contains("--log"));
Player.Run();
Print();
string tap;
while ((tap = Console.ReadLine()) != null)
{
    if (tap.Trim() == "") continue;
    Console.WriteLine("> " + tap.Trim());
    if (scene.Tap(tap.Trim())) Print();
    else Console.WriteLine("nothing is named " + tap.Trim());
}
return 0;

static void Print()
{
    foreach (string line in Scene.Screen()) Console.WriteLine("  " + line);
}
