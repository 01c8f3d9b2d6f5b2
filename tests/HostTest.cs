using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the example host, with a fresh saves folder and the default settings.</summary>
public abstract class HostTest : IDisposable
{
    protected readonly string saves = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected Host host;

    protected HostTest()
    {
        Console.SetOut(output);
        MainGame.defaultLocale = "en_us";
        MainGame.defaultMusicVolume = 75;
        MainGame.defaultSfxVolume = 75;
        host = new Host(saves, 1280, 720);
    }

    protected MainMenu startMenu(GameManager.BuildStyleType buildType = GameManager.BuildStyleType.full, int width = 1280, int height = 720)
    {
        if (host.menu != null)
            UnityEngine.Object.Destroy(host.menu);
        host = new Host(saves, width, height);
        MainMenu menu = host.startMenu(buildType);
        host.frame();
        return menu;
    }

    protected GUI.Drawn drawn(string text, int index = 0)
    {
        return GUI.drawn.Where(item => item.text == text).ElementAt(index);
    }

    protected bool shows(string text)
    {
        return GUI.drawn.Any(item => item.text == text);
    }

    /// <summary>Clicks the middle of what was drawn with this text or texture.</summary>
    protected void click(string text, int index = 0)
    {
        Rect rect = drawn(text, index).rect;
        host.run(FormattableString.Invariant($"click {rect.x + rect.width / 2} {rect.y + rect.height / 2}"));
    }

    public void Dispose()
    {
        if (host.menu != null)
            UnityEngine.Object.Destroy(host.menu);
        host.clearMap();
        Console.SetOut(console);
        Directory.Delete(saves, true);
    }
}
