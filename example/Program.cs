// Starts the example host on the menu scene, then runs the commands read from standard input.
// dotnet run --project example [-- full|demo [WIDTHxHEIGHT]]
using System;
using System.IO;
using UserInterface;

GameManager.BuildStyleType buildType = Enum.Parse<GameManager.BuildStyleType>(args.Length > 0 ? args[0] : "full");
int width = TextureUtils.designWidth, height = TextureUtils.designHeight;
if (args.Length > 1)
{
    string[] size = args[1].Split('x');
    width = int.Parse(size[0]);
    height = int.Parse(size[1]);
}
Host host = new Host(Path.Combine(Environment.CurrentDirectory, "saves"), width, height);
host.startMenu(buildType);
host.run("help");
host.frame();
Console.Write(Host.screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        host.run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
    }
}
