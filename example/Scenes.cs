/*
 * Creates each scene's objects in code when SceneManager loads it. BuildList pairs a scene name
 * with its builder, and its order gives the build indices, so Menu, which the host loads as index
 * 0, comes first. Sand lays out the tile grid with its houses, the water grid, the placeable
 * prefabs, a GameManager holding the game components, the camera and the canvas, then links their
 * fields to one another. The helpers build on each other: Make creates and parents an object, UI
 * adds a RectTransform, and Label and Clickable add a Text or a Button with its Image. A
 * GameObject joins the live scene when it is constructed, and AsPrefab takes it back out so it
 * serves only as a template for Instantiate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Builds in code the objects that each scene of the build list holds, with the Inspector values that the scripts read
public static class Scenes
{
    /// <summary>
    /// The grid is 12 columns by 8 rows of tiles, one world unit apart.
    /// </summary>
    public const int Width = 12;
    public const int Height = 8;
    /// <summary>
    /// Columns 0 to 3 are sand and the rest are grass; the same value goes to the wave controller.
    /// </summary>
    public const int ShoreLine = 3;

    public static readonly (string name, Action build)[] BuildList = { ("Menu", Menu), ("Sand", Sand), ("End", End) };

    static void Menu()
    {
        UI("Canvas", null, 400, 300);
        MenuScript menu = new GameObject("MenuController").AddComponent<MenuScript>();
        // Both buttons become prefabs, so only MenuScript's fields hold them; Find and
        // FindObjectsOfType do not see them unless they are copied into the scene.
        menu.playButton = MenuButton("PlayButton", 40);
        menu.exitButton = MenuButton("ExitButton", -40);
    }

    static GameObject MenuButton(string name, float y)
    {
        GameObject button = Clickable(name, null, 0, y, typeof(MenuButtonScript)).gameObject;
        // The tag is set before AsPrefab, and Instantiate copies it to each clone.
        button.tag = "MenuButton";
        return button.AsPrefab();
    }

    static void Sand()
    {
        Sprite sand = Blank("Sand");
        Sprite grass = Blank("Grass");
        Sprite[] houseSprites = { Blank("House"), Blank("Cottage") };
        var houses = new List<Transform>();

        GameObject grid = new GameObject("Grid");
        grid.AddComponent<TileCollector>();
        Currency currency = grid.AddComponent<Currency>();
        currency.setFirstAmountOfMoney = 100;
        for (int x = 0; x < Width; x++)
        {
            // y counts down from 0 to -7, so rows run downward in the world.
            for (int y = 0; y > -Height; y--)
            {
                GameObject tile = Make("Tile", grid.transform, new Vector3(x, y), typeof(SpriteRenderer), typeof(TileInfo));
                tile.GetComponent<SpriteRenderer>().sprite = x <= ShoreLine ? sand : grass;
                // C# keeps the sign of a remainder, so y % 2 is -1 for odd negative y: four houses
                // stand at x 10, on rows -1, -3, -5 and -7.
                bool house = x == Width - 2 && y % 2 == -1;
                // Column 0 and the house tiles cannot be built on.
                tile.GetComponent<TileInfo>().buildable = x > 0 && !house;
                if (!house) continue;
                // The house becomes the tile's child at local (0, 0), which is how Program.Show
                // finds a tile's contents.
                GameObject building = Make("House", tile.transform, new Vector3(0, 0), typeof(SpriteRenderer), typeof(PlacementProperties), typeof(WaterDetector), typeof(RandomizeSprite));
                Properties(building, "House", PlacementProperties.ObjectTypes.Blockade, 0, 10, 100, "A home on the beach");
                building.GetComponent<RandomizeSprite>().randomSprites = houseSprites;
                houses.Add(building.transform);
            }
        }

        WaterIndex water = new GameObject("WaterTiles").AddComponent<WaterIndex>();
        // The water grid is twice as fine as the tiles: 24 by 16.
        water.width = 2 * Width;
        water.height = 2 * Height;
        water.waterMovementSpeed = 0.1f;
        water.waterPrefab = new GameObject("Water", typeof(SpriteRenderer), typeof(WaterBehaviour)).AsPrefab();
        water.waterPrefab.GetComponent<SpriteRenderer>().color = Color.blue;
        Make("WaterFinish", null, new Vector3(3.75f, 0), typeof(WaterFinish)).GetComponent<WaterFinish>().treshold = 1;
        Make("WaterShore", null, new Vector3(-0.25f, 0), typeof(WaterFinish)).GetComponent<WaterFinish>().treshold = 1;

        // The arguments after the type are cost, strength and health: a wall costs 10, with
        // strength 3 and health 30.
        GameObject wall = Placement("Wall", PlacementProperties.ObjectTypes.Blockade, 10, 3, 30, "Holds back the water");
        PlacementProperties wallProperties = wall.GetComponent<PlacementProperties>();
        // The wall also gets sprites for its joined shapes; Placement has already set the
        // unconnected one.
        wallProperties.connectToOthers = true;
        wallProperties.connectedOneSide = Blank("WallOneSide");
        wallProperties.connectedBothSides = Blank("WallBothSides");
        wallProperties.corner = Blank("WallCorner");
        wallProperties.tJunction = Blank("WallTJunction");
        wallProperties.crossing = Blank("WallCrossing");
        GameObject divider = Placement("Divider", PlacementProperties.ObjectTypes.Divider, 15, 2, 30, "Spreads the water");
        GameObject drainage = Placement("Drainage", PlacementProperties.ObjectTypes.Drainage, 20, 2, 100, "Takes water away");
        drainage.GetComponent<PlacementProperties>().canBePlacedOnGrass = false;

        GameObject manager = new GameObject("GameManager");
        Gridfield field = manager.AddComponent<Gridfield>();
        field.tiles = grid;
        field.width = Width;
        field.height = Height;
        TileSelector selector = manager.AddComponent<TileSelector>();
        WaveControllerScript waves = manager.AddComponent<WaveControllerScript>();
        waves.buildDuration = 5;
        waves.shoreLine = ShoreLine;
        waves.waveHeightStart = 1;
        waves.waveHeightIncrease = 0.5f;
        // Both music sources are children of the manager, and Program.Show lists whichever of them
        // is playing.
        waves.mainMusic = Make("MainMusic", manager.transform, new Vector3(0, 0), typeof(AudioSource)).GetComponent<AudioSource>();
        waves.waveMusic = Make("WaveMusic", manager.transform, new Vector3(0, 0), typeof(AudioSource)).GetComponent<AudioSource>();
        manager.AddComponent<SceneSwitcher>().wavesUntillNextScene = 3;
        // GameOver gets the four house transforms collected in the grid loop.
        manager.AddComponent<GameOver>().objectsToDefend = houses.ToArray();

        // The camera starts over the grid's middle: tiles span x 0 to 11 and y 0 to -7, which
        // gives (5.5, -3.5).
        GameObject view = Make("Main Camera", null, new Vector3(5.5f, -3.5f, -10), typeof(Camera), typeof(CameraBehaviour));
        // Unity's Camera.main finds the camera by this tag.
        view.tag = "MainCamera";
        CameraBehaviour cameraBehaviour = view.GetComponent<CameraBehaviour>();
        cameraBehaviour.closestSize = 2;
        cameraBehaviour.farthestSize = 5;
        // The borders reach two units past the grid on the left and top, and one past it on the
        // right (13) and bottom (-9).
        cameraBehaviour.leftBorder = -2;
        cameraBehaviour.rightBorder = Width + 1;
        cameraBehaviour.topBorder = 2;
        cameraBehaviour.downBorder = -Height - 1;

        Transform canvas = UI("Canvas", null, 400, 300, typeof(UIScript)).transform;
        // The same UIScript is stored for the wave controller and filled in below.
        UIScript ui = waves.timeAndMoney = canvas.GetComponent<UIScript>();
        ui.timeText = Label("Time", canvas, -300, 270, "");
        ui.moneyText = Label("Money", canvas, 300, 270, "");

        GameObject panel = UI("InfoPanel", canvas, 300, -200, typeof(Image), typeof(UpdateInfoPanel));
        panel.GetComponent<UpdateInfoPanel>().gameManager = manager;
        // The panel's labels start disabled, so Show skips them until they are enabled.
        Label("Title", panel.transform, 0, 40, "").enabled = false;
        Label("Description", panel.transform, 0, 0, "").enabled = false;
        Label("Cost", panel.transform, 0, -40, "").enabled = false;

        GameObject menu = UI("BuildMenu", canvas, -300, -280, typeof(ObjectSelectionBehaviour));
        ObjectSelectionBehaviour selection = menu.GetComponent<ObjectSelectionBehaviour>();
        selection.menuOffset = 20;
        selection.slideSpeed = 400;
        selection.buttonSpeed = 5;
        // Header, Background, Build and Buttons must stay children 0 to 3 in this order, because
        // Program.Show reads child 1's height and child 3's scale by index.
        UI("Header", menu.transform, 0, 0);
        // The background starts 100 wide and 0 high.
        UI("Background", menu.transform, 0, 0).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 0);
        Clickable("Build", menu.transform, 0, 0).onClick.AddListener(selection.Slide);
        Transform group = UI("Buttons", menu.transform, 0, 0).transform;
        GameObject[] prefabs = { wall, divider, drainage };
        for (int i = 0; i < prefabs.Length; i++)
        {
            GameObject prefab = prefabs[i];
            // Buttons stack at y 40, 80 and 120 inside the group and take their prefab's name, so
            // the host's command "button Wall" calls SetPlacementObject with the wall once that
            // button is active.
            Button button = Clickable(prefab.name, group, 0, 40 * (i + 1), typeof(UpdateSelectionColor));
            button.GetComponent<UpdateSelectionColor>().gameManager = manager;
            button.GetComponent<UpdateSelectionColor>().spawnablePrefab = prefab;
            // The lambda captures the per-iteration local prefab, not i, so each listener keeps
            // its own prefab. A lambda over the loop counter would see its final value, 3, and
            // index past the array.
            button.onClick.AddListener(() => selector.SetPlacementObject(prefab));
            // The buttons start inactive, so Find and the host's button command cannot reach them
            // until they are activated.
            button.gameObject.SetActive(false);
        }
        Clickable("Destroy", canvas, -150, -280).onClick.AddListener(selector.EnableDestroying);

        currency.moneyFeedbackHolder = UI("MoneyTexts", canvas, 0, 0).transform;
        // The feedback text template carries Text and MoneyFeedbackBehaviour, the pair that
        // Program.Show prints with position and alpha.
        currency.moneyFeedbackPrefab = UI("MoneyText", null, 0, 0, typeof(Text), typeof(MoneyFeedbackBehaviour)).AsPrefab();
    }

    /// <summary>
    /// Loading End clears every object and builds nothing in their place.
    /// </summary>
    static void End()
    {
    }

    // A blank placeholder for the art, with the name that the scripts compare
    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>
    /// Parenting with worldPositionStays false and then setting localPosition places the object
    /// relative to its parent; with no parent, the position is in world space.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        made.transform.SetParent(parent, false);
        made.transform.localPosition = localPosition;
        return made;
    }

    static GameObject UI(string name, Transform parent, float x, float y, params Type[] components)
    {
        // RectTransform is added last, but the GameObject constructor takes any Transform type in
        // the list as the object's transform, so every UI object gets a RectTransform.
        var types = new List<Type>(components) { typeof(RectTransform) };
        return Make(name, parent, new Vector3(x, y), types.ToArray());
    }

    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        Text label = UI(name, parent, x, y, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Clickable(string name, Transform parent, float x, float y, params Type[] components)
    {
        var types = new List<Type>(components) { typeof(Button), typeof(Image) };
        Button button = UI(name, parent, x, y, types.ToArray()).GetComponent<Button>();
        // Show reads button.image.color, so each Button is linked to the Image added with it.
        button.image = button.GetComponent<Image>();
        return button;
    }

    static GameObject Placement(string name, PlacementProperties.ObjectTypes type, int cost, float strength, float health, string description)
    {
        GameObject prefab = new GameObject(name, typeof(SpriteRenderer), typeof(PlacementProperties), typeof(WaterDetector));
        // The chained assignment gives the renderer and the unconnected field the same blank
        // sprite, named after the placement, which Properties also stores as objectName.
        prefab.GetComponent<SpriteRenderer>().sprite = Properties(prefab, name, type, cost, strength, health, description).unconnected = Blank(name);
        return prefab.AsPrefab();
    }

    /// <summary>
    /// Fills the same PlacementProperties fields for houses and for the placeable prefabs, and
    /// returns the component for further setup.
    /// </summary>
    static PlacementProperties Properties(GameObject placement, string name, PlacementProperties.ObjectTypes type, int cost, float strength, float health, string description)
    {
        PlacementProperties properties = placement.GetComponent<PlacementProperties>();
        properties.objectName = name;
        properties.type = type;
        properties.cost = cost;
        properties.strength = strength;
        properties.health = health;
        properties.description = description;
        return properties;
    }
}
