using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is global: the tests run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example's own commands and scenes
static class Game
{
    // From the menu into the Sand scene, its objects started
    public static void Play()
    {
        Program.Start();
        Do("button PlayButton", "wait 0.04");
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    // Runs frames until the condition holds, for at most a minute of game time
    public static void Until(System.Func<bool> condition)
    {
        // Gives up quietly after 3000 frames of 0.02 s, so a condition that never holds fails at
        // the caller's next assertion rather than hanging the run.
        for (int frames = 0; frames < 3000 && !condition(); frames++) Do("wait 0.02");
    }

    public static GameObject Tile(int x, int y) => GameObject.Find("GameManager").GetComponent<Gridfield>().GetTile(x, y);

    public static void Point(int x, int y)
    {
        // Goes through the main camera, so the pointer lands on the tile even after the test has
        // zoomed or dragged.
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y));
        Do($"mouse {screen.x} {screen.y}");
    }

    public static void Place(int x, int y)
    {
        Point(x, y);
        Do("click 0");
    }

    /// <summary>
    /// The half-second wait lets the build menu open, since its buttons cannot be found while it is
    /// shut.
    /// </summary>
    public static void Pick(string placement) => Do("button Build", "wait 0.5", "button " + placement);

    public static WaterBehaviour Water(int x, int y) => GameObject.Find("WaterTiles").GetComponent<WaterIndex>().GetTile(x, y).GetComponent<WaterBehaviour>();

    public static T[] All<T>() => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>
    /// Default, which is null for components, when nothing is placed on the tile; otherwise only
    /// the first child is looked at.
    /// </summary>
    public static T Placed<T>(int x, int y) => Tile(x, y).transform.childCount > 0 ? Tile(x, y).transform.GetChild(0).GetComponent<T>() : default;
}
