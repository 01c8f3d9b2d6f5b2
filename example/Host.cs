// The example host: does the Unity engine's part. It builds the menu scene and a level's grid in code,
// as their scene files would, runs their frames and takes the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UserInterface;

/// <summary>
/// Holds at most one menu, one grid and one walking unit at a time, and each frame updates
/// whichever of them exist.
/// </summary>
public class Host
{
    /// <summary>
    /// Every frame adds this fixed step to Time.time, and Time.deltaTime is set to it once, so 30
    /// frames make one game second. The wait and walk commands turn seconds into frames with it.
    /// </summary>
    const float frameTime = 1 / 30f;
    /// <summary>
    /// map.gridMask becomes 1 &lt;&lt; 8 = 256, the bit for this layer, and every tile object is
    /// put on this layer.
    /// </summary>
    const int gridLayer = 8;
    const string help = "Commands: click X Y | wait S | map FILE | path X1 Y1 X2 Y2 TYPE [diagonals] | block X Y TYPE | open X Y TYPE | walk X1 Y1 X2 Y2 | gizmos";

    /// <summary>Each of MainMenu's images, as a blank texture of its size at design resolution.</summary>
    static readonly (string field, int width, int height)[] images =
    {
        ("background", 1280, 720), ("logoCommanager", 360, 80), ("logoZenderix", 200, 60),
        ("mainNewgame", 360, 80), ("mainContinue", 360, 80), ("mainOptions", 360, 80), ("mainFull", 360, 80),
        ("selectLeftLevel", 80, 120), ("selectRightLevel", 80, 120), ("selectBackground", 500, 360),
        ("selectStartGame", 500, 80), ("selectCityModal", 400, 300),
        ("continueBackground", 600, 90), ("continueStartGame", 600, 90), ("continueRemoveGame", 60, 60),
        ("optionsBackground", 640, 400), ("optionsMoreSound", 60, 60), ("optionsMinusSound", 60, 60),
        ("optionsFacebook", 60, 60), ("optionsTwitter", 60, 60), ("optionsEnglishButton", 120, 60),
        ("optionsPortButton", 120, 60), ("optionsConfirm", 160, 60), ("optionsCancel", 160, 60),
        ("alertBackgroundGlobal", 1280, 720), ("alertBackground", 540, 260), ("alertConfirm", 120, 60),
        ("alertCancel", 120, 60), ("alertOk", 120, 60),
    };

    /// <summary>
    /// Null once the menu has loaded a level and frame has destroyed it; frame checks for that
    /// before sending it anything.
    /// </summary>
    public GameObject menu;
    /// <summary>
    /// Null until buildMap runs, and run refuses the grid commands while it is null.
    /// </summary>
    public PathfindingControl map;

    /// <summary>
    /// Sets the engine statics that the scripts read. loadedLevelName starts as null because frame
    /// treats any non-null value as the menu having loaded a level.
    /// </summary>
    public Host(string savesFolder, int screenWidth, int screenHeight)
    {
        Application.persistentDataPath = savesFolder;
        Application.loadedLevelName = null;
        Screen.width = screenWidth;
        Screen.height = screenHeight;
        Time.deltaTime = frameTime;
    }

    /// <summary>The menu scene: one object with SaveManager and MainMenu, its inspector fields filled, then woken.</summary>
    public MainMenu startMenu(GameManager.BuildStyleType buildType)
    {
        menu = new GameObject("MainMenu");
        menu.AddComponent<SaveManager>();
        MainMenu mainMenu = menu.AddComponent<MainMenu>();
        mainMenu.buildType = buildType;
        // Fills each image field by reflection from the table, so a table name that MainMenu lacks
        // makes GetField return null and SetValue throw.
        foreach (var (field, width, height) in images)
            typeof(MainMenu).GetField(field).SetValue(mainMenu, new Image2D { texture = new Texture2D(width, height) { name = field } });
        // The first skin has label 18 and six custom styles, and the second has label 18 and two
        // custom styles; skin and alertSkin take them in that order.
        mainMenu.resizable = new[] { resize(18, 26, 24, 20, 20, 22, 18), resize(18, 24, 22) };
        mainMenu.skin = mainMenu.resizable[0].skin;
        mainMenu.alertSkin = mainMenu.resizable[1].skin;
        mainMenu.levels = new[] { level("GreenValley", 0), level("HarborBay", 1) };
        // Sent only after every field is set, because SendMessage calls Awake at once, in
        // component order, with SaveManager before MainMenu.
        menu.SendMessage("Awake");
        return mainMenu;
    }

    /// <summary>A skin whose fonts have the design sizes: the label's, then each custom style's.</summary>
    static GUISkinResize resize(params int[] sizes)
    {
        // For resize(18, 24, 22) the label gets 18 and customStyles get 24 and 22. The same array
        // is kept as sizes, so sizes[j] matches customStyles[j-1].
        GUISkin skin = new GUISkin { label = new GUIStyle { fontSize = sizes[0] } };
        skin.customStyles = sizes.Skip(1).Select(size => new GUIStyle { fontSize = size }).ToArray();
        return new GUISkinResize { skin = skin, sizes = sizes };
    }

    static MainMenu.LevelType level(string name, int id)
    {
        // The texture name is what screen prints for this image, for example "level GreenValley".
        return new MainMenu.LevelType { level_name = name, level_id = id, level_image = new Texture2D(400, 300) { name = "level " + name } };
    }

    /// <summary>
    /// A level's grid from text, one character a tile (line y, column x) at world (x, 0, y): b building area,
    /// r road, s sidewalk, c crossing (road, type2 sidewalk); upper case the same, not walkable.
    /// </summary>
    public void buildMap(string[] lines)
    {
        // Empty lines are dropped first, so a trailing blank line in a file does not fail the
        // width check.
        lines = lines.Where(line => line.Length > 0).ToArray();
        // Every line must have the first line's length, which keeps the grid rectangular;
        // grid_width is then read from lines[0].
        if (lines.Length == 0 || lines.Any(line => line.Length != lines[0].Length || line.Any(c => !"bBrRsScC".Contains(c))))
            throw new FormatException("a map is lines of equal length made of b, r, s and c, upper case when blocked");
        // Any earlier grid is destroyed before map points to the new one.
        clearMap();
        map = new GameObject("Pathfinding").AddComponent<PathfindingControl>();
        map.grid_width = lines[0].Length;
        map.grid_height = lines.Length;
        map.gridMask = 1 << gridLayer;
        for (int y = 0; y < lines.Length; y++)
        {
            for (int x = 0; x < lines[y].Length; x++)
            {
                // The type comes from the lower-cased letter and walkability from the original
                // case, so "R" is a blocked road and "r" an open one.
                char c = char.ToLower(lines[y][x]);
                GameObject tileObject = new GameObject($"Tile {x},{y}") { layer = gridLayer };
                // Line y becomes world z, so tile (3, 2) sits at (3, 0, 2); this is why the
                // commands read X and Y into x and z.
                tileObject.transform.position = new Vector3(x, 0, y);
                tileObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.1f, 1);
                PathfindingGrid tile = tileObject.AddComponent<PathfindingGrid>();
                tile.x = x;
                tile.y = y;
                tile.walkable = char.IsLower(lines[y][x]);
                // Letters other than b and s, which leaves r and c, give road. Only c gets
                // sidewalk as type2, and every other letter repeats its type there.
                tile.type = c == 'b' ? PathfindingGrid.gridType.buidingArea : c == 's' ? PathfindingGrid.gridType.sidewalk : PathfindingGrid.gridType.road;
                tile.type2 = c == 'c' ? PathfindingGrid.gridType.sidewalk : tile.type;
                map.grid.Add(tile);
            }
        }
        // Tiles are woken in the order they were added, and all of them before the control
        // object's Awake runs.
        map.grid.ForEach(tile => tile.gameObject.SendMessage("Awake"));
        map.gameObject.SendMessage("Awake");
    }

    /// <summary>Takes the level's grid out of the scene, as the engine does when another level loads.</summary>
    public void clearMap()
    {
        if (map == null)
            return;
        map.grid.ForEach(tile => UnityEngine.Object.Destroy(tile.gameObject));
        UnityEngine.Object.Destroy(map.gameObject);
        map = null;
    }

    /// <summary>One frame: Update, the coroutines, then the menu's GUI pass, given this frame's click if any.</summary>
    public void frame((float x, float y)? click = null)
    {
        // Time moves forward first, so a coroutine whose wait ends on this frame resumes in
        // stepCoroutines below.
        Time.time += frameTime;
        menu?.SendMessage("Update");
        unit?.SendMessage("Update");
        MonoBehaviour.stepCoroutines();
        // beginPass clears the last pass's record, so screen shows only what this frame's OnGUI
        // drew.
        GUI.beginPass(click);
        menu?.SendMessage("OnGUI");
        // If Application.LoadLevel set a level name during this frame, the menu is destroyed here.
        // Later frames then draw nothing and print "(nothing drawn)".
        if (menu != null && Application.loadedLevelName != null)
        {
            Console.WriteLine($"Level {Application.loadedLevelName} loaded, profile {MainGame.profileSave}, slot {MainGame.slotSaving}");
            UnityEngine.Object.Destroy(menu);
            menu = null;
        }
    }

    GameObject unit;

    /// <summary>A unit on one tile sent to another: Start, then frames until it stands still, 60 seconds at most.</summary>
    public Vector3 walk(Vector3 from, Vector3 to, out float seconds)
    {
        unit = new GameObject("Unit");
        unit.transform.position = from;
        unit.AddComponent<PathUnit>().targetPos = to;
        unit.SendMessage("Start");
        seconds = 0;
        int stillFrames = 0;
        // Stops once the position has stayed the same for two frames in a row, or after 60
        // simulated seconds, which is 1800 frames.
        for (float time = 0; time < 60 && stillFrames < 2; time += frameTime)
        {
            Vector3 before = unit.transform.position;
            frame();
            // seconds keeps the end time of the last frame with movement. If the unit moves in
            // frames 1 to 45 and then stands still, seconds is 45 / 30 = 1.5.
            stillFrames = unit.transform.position == before ? stillFrames + 1 : 0;
            if (stillFrames == 0)
                seconds = time + frameTime;
        }
        Vector3 stopped = unit.transform.position;
        UnityEngine.Object.Destroy(unit);
        unit = null;
        return stopped;
    }

    /// <summary>What the last frame drew, one thing a line: kind, x, y, width, height, text and font size.</summary>
    public static string screen()
    {
        StringBuilder text = new StringBuilder();
        foreach (GUI.Drawn item in GUI.drawn)
        {
            // Invariant culture with the format 0.# prints at most one decimal, with a point on
            // any machine; 12.345 prints as 12.3.
            text.Append(FormattableString.Invariant($"{item.kind} {item.rect.x:0.#} {item.rect.y:0.#} {item.rect.width:0.#} {item.rect.height:0.#}"));
            if (item.text != null)
                text.Append(" " + item.text.Replace("\n", " | "));
            // Textures and content-only buttons record font size 0, so no font is printed for
            // them.
            if (item.fontSize > 0)
                text.Append(" (font " + item.fontSize + ")");
            text.AppendLine();
        }
        return text.Length > 0 ? text.ToString() : "(nothing drawn)\n";
    }

    public void run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // FirstOrDefault gives null for a blank or all-space line, and such a line does nothing.
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "click":
                // The first frame delivers the click to the first button under it. The second,
                // plain frame draws the state the click led to, and that pass is what gets
                // printed.
                frame((number(words[1]), number(words[2])));
                frame();
                Console.Write(screen());
                return;
            case "wait":
                // Seconds become frames by rounding: "wait 1" runs 30 frames, and "wait 0.01"
                // gives 0.3, which rounds to 0 and runs none.
                for (int frames = (int)Math.Round(number(words[1]) / frameTime); frames > 0; frames--)
                    frame();
                Console.Write(screen());
                return;
            case "map":
                buildMap(File.ReadAllLines(words[1]));
                Console.WriteLine($"Map of {map.grid_width}x{map.grid_height} tiles");
                return;
        }
        // The commands below need a grid, and help is answered here as well when there is none.
        if (map == null)
        {
            Console.WriteLine(words[0] == "help" ? help : "No map yet: map FILE first. " + help);
            return;
        }
        switch (words[0])
        {
            case "path":
                // X and Y are world x and z, and the route prints each waypoint's x and z.
                // diagonals is on only when a seventh word is exactly "diagonals".
                List<Vector3> route = map.findPath(tile(words, 1), tile(words, 3), type(words[5]), words.Length > 6 && words[6] == "diagonals");
                if (route == null)
                    Console.WriteLine("findPath gave null: off the grid or a blocked tile");
                else if (route.Count == 0)
                    Console.WriteLine("No route");
                else
                    Console.WriteLine($"Route of {route.Count} waypoints: " + string.Join(" ", route.Select(p => FormattableString.Invariant($"{p.x},{p.z}"))));
                return;
            case "block":
                // The (int) cast truncates, so "block 2.7 3 road" closes tile 2,3.
                map.setObstacle((int)number(words[1]), (int)number(words[2]), type(words[3]));
                Console.WriteLine($"Tile {words[1]},{words[2]} closed on the {words[3]} grid");
                return;
            case "open":
                map.removeObstacle((int)number(words[1]), (int)number(words[2]), type(words[3]));
                Console.WriteLine($"Tile {words[1]},{words[2]} opened on the {words[3]} grid");
                return;
            case "walk":
                Vector3 stopped = walk(tile(words, 1), tile(words, 3), out float seconds);
                Console.WriteLine(FormattableString.Invariant($"Stopped at {stopped} after {seconds:0.0} s"));
                return;
            case "gizmos":
                // Sends OnDrawGizmos to every tile at once, outside any frame.
                map.grid.ForEach(tile => tile.gameObject.SendMessage("OnDrawGizmos"));
                return;
            default:
                Console.WriteLine(help);
                return;
        }
    }

    /// <summary>
    /// Invariant culture, so 1.5 parses with a point on any machine. A missing word throws in the
    /// caller, and Program's loop prints that as an error.
    /// </summary>
    static float number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "path 1 2 5 6 road" reads words 1 and 2 as (1, 0, 2) and words 3 and 4 as (5, 0, 6).
    /// </summary>
    static Vector3 tile(string[] words, int first)
    {
        return new Vector3(number(words[first]), 0, number(words[first + 1]));
    }

    static PathfindingGrid.gridType type(string word)
    {
        // Case-insensitive, so "Road" and "road" both parse. The building type must be typed as
        // buidingArea, its name as it stands.
        return Enum.Parse<PathfindingGrid.gridType>(word, true);
    }
}
