/*
 * Drives the game from standard input: Main calls Start, then passes each line to Run until the
 * game quits or input ends. Start gives Scenes.BuildList to SceneManager and asks for scene 0.
 * That load only takes effect at the end of the first frame, so a second frame is needed for the
 * new scene's behaviours to run Start. Run turns a command into Input state or a button press and
 * then advances one frame, while Frames reports each quit and scene change as it happens. Show
 * prints what the scripts drive: texts, buttons, build menu, music, camera, and the tile and water
 * grids.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The host: loads the game's scenes, runs their frames and takes one typed command a line in place of the mouse and keyboard
public static class Program
{
    /// <summary>
    /// Name of the scene last reported; it starts null, so the first scene loaded is always
    /// printed.
    /// </summary>
    static string loadedScene;

    public static void Main()
    {
        Start();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Start()
    {
        Application.hasQuit = false;
        SceneManager.buildList = Scenes.BuildList;
        SceneManager.LoadScene(0);
        Frames(2);
    }

    // Carries out one command, each followed by one frame but wait and show
    public static void Run(string line)
    {
        // Splitting drops empty entries, so repeated spaces are harmless and a blank line does
        // nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        int count = words.Length - 1;
        float[] numbers = new float[count];
        bool numeric = true;
        // numeric stays true only if every argument parses, and the invariant culture reads "0.5"
        // the same on any machine; the key, button and show commands ignore it.
        for (int i = 0; i < count; i++) numeric &= float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]);
        switch (words[0])
        {
            case "wait" when numeric && count == 1:
                // Seconds become whole frames: wait 1 runs 1 / 0.02 = 50 frames, and wait returns
                // before the extra frame below.
                Frames((int)Math.Round(numbers[0] / Engine.FrameTime));
                return;
            case "show" when count == 0:
                Show();
                return;
            case "mouse" when numeric && count == 2:
                Input.mousePosition = new Vector3(numbers[0], numbers[1]);
                break;
            case "click" when numeric && count == 1:
                // The cast truncates, so click 1.7 presses button 1.
                Input.Click((int)numbers[0]);
                break;
            case "hold" when numeric && count == 1:
                // A hold also counts as a click in its first frame; release clears only the held
                // state.
                Input.Hold((int)numbers[0]);
                break;
            case "release" when numeric && count == 1:
                Input.Release((int)numbers[0]);
                break;
            case "scroll" when numeric && count == 1:
                Input.Scroll(numbers[0]);
                break;
            case "key" when count == 1:
                Input.Press(words[1]);
                break;
            // Matches only when the first active object of that name has a Button, otherwise it
            // falls to default; the click is invoked directly, without the mouse position.
            case "button" when count == 1 && GameObject.Find(words[1])?.GetComponent<Button>() is Button button:
                button.onClick.Invoke();
                break;
            default:
                // Unknown commands, wrong argument counts and unparsable numbers all end here and
                // run no frame.
                Console.WriteLine("cannot read: " + line);
                return;
        }
        // One frame lets the scripts see the input before Engine.Frame clears its one-frame parts.
        Frames(1);
    }

    static void Frames(int count)
    {
        // Stops early once the game quits, so a long wait ends at the quitting frame.
        for (int i = 0; i < count && !Application.hasQuit; i++)
        {
            Engine.Frame();
            if (Application.hasQuit) Console.WriteLine("quit");
            // Only a change of name is reported, so reloading the active scene prints nothing.
            if (SceneManager.GetActiveScene().name == loadedScene) continue;
            loadedScene = SceneManager.GetActiveScene().name;
            Console.WriteLine("scene " + loadedScene + " loaded");
        }
    }

    // Prints the screen as text
    static void Show()
    {
        Console.WriteLine("scene " + loadedScene);
        Console.WriteLine("money " + PlayerPrefs.GetInt("Money"));
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            if (!text.enabled) continue;
            Console.Write("text " + text.name + ": " + text.text);
            // Only money feedback texts get their position, rounded to whole units, and their
            // alpha, rounded to two decimals.
            if (text.GetComponent<MoneyFeedbackBehaviour>() != null) Console.Write($" at {text.transform.position.x:0},{text.transform.position.y:0} alpha {text.canvasRenderer.GetAlpha():0.00}");
            Console.WriteLine();
        }
        foreach (Button button in Object.FindObjectsOfType<Button>()) Console.WriteLine("button " + button.name + " " + Name(button.image.color));
        GameObject menu = GameObject.Find("BuildMenu");
        // Child 1 is the menu's Background and child 3 its Buttons group, in the order Scenes.Sand
        // creates them.
        if (menu != null) Console.WriteLine($"build menu height {menu.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.y:0} buttons scale {menu.transform.GetChild(3).localScale.x:0.00}");
        foreach (AudioSource music in Object.FindObjectsOfType<AudioSource>())
        {
            if (music.isPlaying) Console.WriteLine("music " + music.name);
        }
        if (Camera.main != null) Console.WriteLine($"camera {Camera.main.transform.position.x:0.##},{Camera.main.transform.position.y:0.##} size {Camera.main.orthographicSize:0.##}");
        // The Menu and End scenes have no Gridfield, so there Show stops before the grids.
        Gridfield ground = Object.FindObjectsOfType<Gridfield>() is { Length: > 0 } fields ? fields[0] : null;
        if (ground == null) return;
        Console.WriteLine("ground (placement initial, else S sand, G grass; + green, x red, - grey tint):");
        // Rows run from y 0 down to y -7, matching the tile coordinates Scenes lays out, so the
        // top row prints first.
        for (int y = 0; y > -Scenes.Height; y--)
        {
            var row = new StringBuilder();
            for (int x = 0; x < Scenes.Width; x++)
            {
                GameObject tile = ground.GetTile(x, y);
                SpriteRenderer tileRenderer = tile.GetComponent<SpriteRenderer>();
                // A tint wins over content. Otherwise a tile with a child shows its placement's
                // first letter (House gives H; Divider and Drainage both give D), else its
                // sprite's first letter, S or G.
                row.Append(Name(tileRenderer.color) switch
                {
                    "green" => '+',
                    "red" => 'x',
                    "grey" => '-',
                    _ => tile.transform.childCount > 0 ? tile.transform.GetChild(0).GetComponent<PlacementProperties>().objectName[0] : tileRenderer.sprite.name[0]
                });
            }
            Console.WriteLine(row);
        }
        WaterIndex water = GameObject.Find("WaterTiles").GetComponent<WaterIndex>();
        Console.WriteLine("water (heights, one digit a tile):");
        for (int y = 0; y < water.height; y++)
        {
            var row = new StringBuilder();
            // Each height is rounded up and capped at 9, so 0.3 prints 1 and 12 prints 9; this
            // grid is 24 by 16 and its rows count up from 0.
            for (int x = 0; x < water.width; x++) row.Append((char)('0' + Math.Min(9, Math.Ceiling(water.GetTile(x, y).GetComponent<WaterBehaviour>().WaterHeight))));
            Console.WriteLine(row);
        }
    }

    /// <summary>
    /// Any color other than the four named ones prints as its ToString text.
    /// </summary>
    static string Name(Color color) =>
        color == Color.white ? "white" : color == Color.green ? "green" : color == Color.red ? "red" : color == Color.grey ? "grey" : color.ToString();
}
