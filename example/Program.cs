// The host's part: builds the scenes, starts at main_menu (or the scene named as argument) and turns
// typed commands into the player's input until `quit` or the end of input.
using UnityEngine;

Scenes.Register();
string first = args.Length > 0 ? args[0] : "main_menu";
try
{
    Host.Load(first);
}
catch (ArgumentException e)
{
    System.Console.WriteLine("error: " + e.Message);
    return 1;
}
string line;
while (!Host.quit && (line = System.Console.ReadLine()) != null) Shell.Execute(line);
return 0;
