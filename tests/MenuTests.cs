/*
 * Drives the main menu through the example host and checks what it draws, where clicks lead and
 * what ends up in the temporary saves folder. Each test starts a menu, clicks the middle of items
 * found by their drawn text or texture name, and then advances time with "wait" commands or extra
 * frames before it checks the GUI output, the loaded level, static MainGame values or console
 * lines. Save lists are written through the menu's SaveManager and read back through a fresh
 * SaveManager on its own GameObject.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    static SaveListStatement.SaveItem save(string level, int id, int day, string profile)
    {
        // Only the day, level and profile vary; the fixed month 3, year 2016 and money 1200 are
        // what the continue list texts below expect.
        return new SaveListStatement.SaveItem { day = day, month = 3, year = 2016, money = 1200, level_id = id, level_name = level, profile = profile };
    }

    /// <summary>Stores these saves as the game does, then starts the menu on them.</summary>
    SaveManager startWithSaves(params SaveListStatement.SaveItem[] items)
    {
        SaveManager saveManager = startMenu().GetComponent<SaveManager>();
        saveManager.saveListData = new SaveListStatement { saves = items };
        saveManager.callSaveList();
        // A second start builds a new host, so the menu sees the stored list from its first frame.
        return startMenu().GetComponent<SaveManager>();
    }

    SaveListStatement.SaveItem[] savesOnDisk()
    {
        SaveManager reader = new GameObject("reader").AddComponent<SaveManager>();
        reader.claimForSaveList();
        // A missing list counts as no saves, so a test can expect an empty array after its last
        // delete.
        return reader.saveListData.saves ?? new SaveListStatement.SaveItem[0];
    }

    [Fact]
    public void StartShowsTheMainMenuAndTheDemoRowOpensTheStore()
    {
        startMenu();
        Assert.True(shows("New game") && shows("Continue") && shows("Options") && shows("CREDITS"));
        Assert.False(shows("Full version"));

        // Only the demo build draws the Full version row, and clicking it prints the store link to
        // the captured console output.
        startMenu(GameManager.BuildStyleType.demo);
        click("Full version");
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.example.citygame", output.ToString());
    }

    [Fact]
    public void NewGameSlidesToALevelAndStartsItInTheNextSlot()
    {
        startMenu();
        click("New game");
        Assert.True(shows("Green Valley"));
        click("selectRightLevel");
        // After the one-second wait the slide has finished, which leaves the second level's name
        // at x 390.
        host.run("wait 1");
        Assert.Equal(390, drawn("Harbor Bay").rect.x);
        click("Start new game");
        host.run("wait 1");
        Assert.Equal("HarborBay", Application.loadedLevelName);
        // Slots follow the position in the save list: the first new game takes slot 0, the next
        // takes slot 1, and the list keeps them in that order.
        Assert.Equal(0, MainGame.slotSaving);

        startMenu();
        click("New game");
        click("Start new game");
        host.run("wait 1");
        Assert.Equal("GreenValley", Application.loadedLevelName);
        Assert.Equal(1, MainGame.slotSaving);
        SaveListStatement.SaveItem[] saved = savesOnDisk();
        Assert.Equal(new[] { "HarborBay", "GreenValley" }, saved.Select(item => item.level_name));
        Assert.Equal(MainGame.profileSave, saved[1].profile);
        // A new city starts on 1/1/2015 with 50000 money, unlike the fixed values of the test
        // saves.
        Assert.Equal((1, 1, 2015, 50000), (saved[1].day, saved[1].month, saved[1].year, saved[1].money));
    }

    [Fact]
    public void NewGameWithFourSavesWarnsAndOpensTheContinueList()
    {
        // Four saves, with days 1 to 4 and profiles p0 to p3, fill the list, so New game refuses
        // with the second alert.
        startWithSaves(Enumerable.Range(0, 4).Select(i => save("GreenValley", 0, i + 1, "p" + i)).ToArray());
        click("New game");
        Assert.True(shows(MainGame.locale.mainmenu.alerts[1]));
        click("alertOk");
        // After the alert the continue screen draws one background per save, four here, instead of
        // the level picker.
        Assert.Equal(4, GUI.drawn.Count(item => item.text == "continueBackground"));
        Assert.False(shows("Start new game"));
    }

    [Fact]
    public void ContinueListsTheCitiesWithTheLocaleDateAndLoadsOne()
    {
        startMenu();
        click("Continue");
        // With no saves, Continue shows the first alert.
        Assert.True(shows(MainGame.locale.mainmenu.alerts[0]));

        startWithSaves(save("GreenValley", 0, 5, "first"), save("HarborBay", 1, 12, "second"));
        click("Continue");
        // English puts the month first with a padded day, 3/05/2016, while Portuguese below gives
        // 05/3/2016 and translates the level name.
        Assert.True(shows("Green Valley\n$1200 - 3/05/2016"));
        MainGame.defaultLocale = "pt_br";
        // Reloading the languages and drawing one frame retranslates the open list without
        // restarting the menu.
        MainGame.loadLanguages();
        host.frame();
        Assert.True(shows("Vale Verde\n$1200 - 05/3/2016"));
        // Index 1 is the second row, so loading HarborBay also sets its profile and slot 1.
        click("continueBackground", 1);
        host.run("wait 1");
        Assert.Equal(("HarborBay", "second", 1), (Application.loadedLevelName, MainGame.profileSave, MainGame.slotSaving));
    }

    [Fact]
    public void DeletingACityAsksFirstAndRemovesItsSaveAndFile()
    {
        startWithSaves(save("GreenValley", 0, 5, "first"), save("HarborBay", 1, 12, "second"));
        // Each save's profile names an xml file in the saves folder, and deleting a city must
        // remove only its own file.
        File.WriteAllText(Path.Combine(saves, "first.xml"), "city");
        File.WriteAllText(Path.Combine(saves, "second.xml"), "city");
        click("Continue");
        // The remove button found first belongs to the first row, and answering No must leave both
        // saves.
        click("continueRemoveGame");
        Assert.True(shows(MainGame.locale.mainmenu.alerts[2]));
        click("No");
        Assert.Equal(2, savesOnDisk().Length);

        click("continueRemoveGame");
        click("Yes");
        Assert.Equal(new[] { "second" }, savesOnDisk().Select(item => item.profile));
        Assert.False(File.Exists(Path.Combine(saves, "first.xml")));
        Assert.True(File.Exists(Path.Combine(saves, "second.xml")));

        click("continueRemoveGame");
        click("Yes");
        // After the last city goes, one more frame is needed before the menu shows the Green
        // Valley name again.
        host.frame();
        Assert.Empty(savesOnDisk());
        Assert.False(File.Exists(Path.Combine(saves, "second.xml")));
        Assert.True(shows("Green Valley"));
    }

    [Fact]
    public void OptionsChangeVolumesAndLanguageAndConfirmStoresThem()
    {
        startMenu();
        click("Options");
        // Two steps up take music from the default 75 to 100; index 1 picks the second minus
        // button, for effects, and four steps take it from 75 to 0.
        click("optionsMoreSound");
        click("optionsMoreSound");
        for (int i = 0; i < 4; i++)
            click("optionsMinusSound", 1);
        // The test expects this language button to leave pt_br as the locale.
        click("optionsEnglishButton");
        click("optionsFacebook");
        click("optionsTwitter");
        Assert.Equal((100, 0, "pt_br"), (MainGame.defaultMusicVolume, MainGame.defaultSfxVolume, MainGame.defaultLocale));
        Assert.Contains("Open URL http://facebook.com/examplecitygame", output.ToString());
        Assert.Contains("Open URL http://twitter.com/examplestudio", output.ToString());
        // Confirm applies the choices and redraws the menu in Portuguese.
        click("Confirm");
        Assert.True(shows("Novo jogo"));

        MainGame.defaultLocale = "en_us";
        // Resetting the statics and restarting on the same saves folder shows that the confirmed
        // settings are read back at start rather than kept in memory.
        MainGame.defaultMusicVolume = MainGame.defaultSfxVolume = 75;
        startMenu();
        Assert.Equal((100, 0, "pt_br"), (MainGame.defaultMusicVolume, MainGame.defaultSfxVolume, MainGame.defaultLocale));
        click("Opções");
        click("optionsMinusSound");
        click("optionsPortButton");
        // Cancel must discard the volume and language changes made since the options opened.
        click("Cancelar");
        Assert.Equal((100, 0, "pt_br"), (MainGame.defaultMusicVolume, MainGame.defaultSfxVolume, MainGame.defaultLocale));
        Assert.True(shows("Novo jogo"));
    }

    [Fact]
    public void CreditsShowAndAnyClickGoesBack()
    {
        startMenu();
        click("CREDITS");
        Assert.Contains(GUI.drawn, item => item.kind == "Label" && item.text.StartsWith("DESIGN AND PROGRAMMING"));
        // The point is arbitrary, because any click leaves the credits.
        host.run("click 1000 100");
        Assert.True(shows("New game"));
    }

    [Fact]
    public void AnotherScreenSizeScalesImagesAndFonts()
    {
        startMenu(width: 1920, height: 1080);
        // 1920 by 1080 is 1.5 times the 1280 by 720 default in each direction; the expected 540 by
        // 120 and font size 39 divide by that ratio to 360 by 80 and 26.
        Assert.Equal((540f, 120f), (drawn("mainNewgame").rect.width, drawn("mainNewgame").rect.height));
        Assert.Equal(39, drawn("New game").fontSize);
    }
}
