using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

// One short test for each job of the game
public class JobTests
{
    /// <summary>
    /// Reads the tint of the ground tile, which the tile selector changes as the mouse moves over
    /// it.
    /// </summary>
    static Color TileColor(int x, int y) => Tile(x, y).GetComponent<SpriteRenderer>().color;

    [Fact]
    public void MainMenuPlaysAndQuits()
    {
        Program.Start();
        Assert.NotNull(GameObject.Find("PlayButton"));
        Assert.NotNull(GameObject.Find("ExitButton"));
        Do("button PlayButton");
        Assert.Equal("Sand", SceneManager.GetActiveScene().name);

        // Each case restarts the menu, because a pressed button leaves the menu scene or sets the
        // quit flag.
        Program.Start();
        Do("button ExitButton");
        Assert.True(Application.hasQuit);

        Program.Start();
        Do("key escape");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void CameraZoomsAndDrags()
    {
        Play();
        Do("scroll 0.25");
        // A scroll of 0.25 takes the orthographic size to 4; the third argument compares to three
        // decimal places.
        Assert.Equal(4, Camera.main.orthographicSize, 3);
        Do("mouse 400 300", "hold 2", "mouse 370 300", "release 2");
        // The right button drags the view 30 pixels left, from 400 to 370, at size 4, so x becomes
        // 5.5 + 0.0038 × 4 × 30 = 5.956.
        Assert.Equal(5.5f + 0.0038f * 4 * 30, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void BuildingTintsAndPlacesForItsCost()
    {
        Play();
        Point(5, -2);
        // With nothing picked, a hovered tile turns grey; with a wall picked, a free tile turns
        // green.
        Assert.Equal(Color.grey, TileColor(5, -2));
        Pick("Wall");
        Point(5, -2);
        Assert.Equal(Color.green, TileColor(5, -2));
        Do("click 0");
        Assert.Equal("Wall", Placed<PlacementProperties>(5, -2).objectName);
        // The money starts at 100, so a wall costs 10.
        Assert.Equal(90, PlayerPrefs.GetInt("Money"));
        Point(0, -2);
        Assert.Equal(Color.red, TileColor(0, -2));
        // Moving the mouse away puts the last tile back to white, while the new tile is red
        // because it cannot take a wall.
        Assert.Equal(Color.white, TileColor(5, -2));
        Do("click 1");
        // A right click drops the current pick.
        Assert.Null(GameObject.Find("GameManager").GetComponent<TileSelector>().GetPlacementObject());
        // Pressing the same button twice also leaves nothing picked.
        Do("button Wall", "button Wall");
        Assert.Null(GameObject.Find("GameManager").GetComponent<TileSelector>().GetPlacementObject());
    }

    [Fact]
    public void DestroyButtonRemovesOnePlacement()
    {
        Play();
        Pick("Wall");
        Place(5, -2);
        Place(6, -2);
        Do("button Destroy");
        Place(5, -2);
        Assert.Null(Placed<PlacementProperties>(5, -2));
        Place(6, -2);
        Assert.NotNull(Placed<PlacementProperties>(6, -2));
    }

    [Fact]
    public void NewWallTurnsItsNeighbour()
    {
        Play();
        Pick("Wall");
        Place(4, -3);
        // One frame lets the walls choose their sprites from their neighbours.
        Do("wait 0.02");
        Assert.Equal("Wall", Placed<SpriteRenderer>(4, -3).sprite.name);
        Place(5, -3);
        Do("wait 0.02");
        // Once the wall at (5, -3) joins it, the first wall shows one connection, turned 90
        // degrees.
        Assert.Equal("WallOneSide", Placed<SpriteRenderer>(4, -3).sprite.name);
        Assert.Equal(new Vector3(0, 0, 90), Placed<Transform>(4, -3).localEulerAngles);
    }

    [Fact]
    public void BuildMenuSlidesOpenAndShut()
    {
        Play();
        RectTransform background = GameObject.Find("Background").GetComponent<RectTransform>();
        Transform buttons = GameObject.Find("Buttons").transform;
        Do("button Build", "wait 1");
        // When open, the background is 140 high and the buttons are at full scale; when shut, the
        // height is back to 0 and the Drainage button can no longer be found.
        Assert.Equal(140, background.sizeDelta.y);
        Assert.Equal(1, buttons.localScale.x);
        Assert.NotNull(GameObject.Find("Drainage"));
        Do("button Build", "wait 1");
        Assert.Equal(0, background.sizeDelta.y);
        Assert.Null(GameObject.Find("Drainage"));
    }

    [Fact]
    public void InfoPanelShowsThePick()
    {
        Play();
        Pick("Divider");
        Text[] texts = GameObject.Find("InfoPanel").GetComponentsInChildren<Text>();
        // The panel's three texts, in order, are the name, description and cost of the picked
        // placement.
        Assert.Equal(new[] { "Divider", "Spreads the water", "Cost: 15" }, texts.Select(text => text.text));
        Assert.True(GameObject.Find("InfoPanel").GetComponent<Image>().enabled);
        Do("click 1", "wait 0.02");
        // A right click hides the texts and the panel image but keeps them in place.
        Assert.All(texts, text => Assert.False(text.enabled));
        Assert.False(GameObject.Find("InfoPanel").GetComponent<Image>().enabled);
    }

    [Fact]
    public void PickedButtonIsGreen()
    {
        Play();
        Pick("Drainage");
        Do("button Wall", "wait 0.02");
        Assert.Equal(Color.green, GameObject.Find("Wall").GetComponent<Image>().color);
        Assert.Equal(Color.white, GameObject.Find("Drainage").GetComponent<Image>().color);
    }

    [Fact]
    public void BuildPhaseCountsDownThenWaveThenNextBuildPhase()
    {
        Play();
        WaveControllerScript waves = GameObject.Find("GameManager").GetComponent<WaveControllerScript>();
        Do("wait 1");
        // One second into a five-second build phase the timer shows 4.
        Assert.Equal("4", GameObject.Find("Time").GetComponent<Text>().text);
        Do("wait 4");
        Assert.True(GameObject.Find("WaveMusic").GetComponent<AudioSource>().isPlaying);
        Assert.False(GameObject.Find("GameManager").GetComponent<TileSelector>().canBuild);
        // Early in the wave at most ten water tiles have reached the finish.
        Assert.True(GameObject.Find("WaterFinish").GetComponent<WaterFinish>().GetArrivedTilesCount() <= 10);
        Until(() => waves.waveNumber == 2);
        Assert.True(GameObject.Find("MainMusic").GetComponent<AudioSource>().isPlaying);
        Assert.True(GameObject.Find("GameManager").GetComponent<TileSelector>().canBuild);
        // After the first wave the finish line stands at x = 7.75.
        Assert.Equal(7.75f, GameObject.Find("WaterFinish").transform.position.x);
    }

    [Fact]
    public void HousesPayByTheirHealth()
    {
        Play();
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        // The second house found is given half health; the income texts below show it earns $50.
        All<PlacementProperties>()[1].health = 50;
        WaveControllerScript waves = GameObject.Find("GameManager").GetComponent<WaveControllerScript>();
        Until(() => waves.waveNumber == 2);
        // 100 at the start plus 100 + 50 + 100 + 100 from the four houses gives 450.
        Assert.Equal(450, PlayerPrefs.GetInt("Money"));
        Text[] income = GameObject.Find("MoneyTexts").GetComponentsInChildren<Text>();
        Assert.Equal(new[] { "$100", "$50", "$100", "$100" }, income.Select(text => text.text));
        float y = income[0].transform.position.y;
        Do("wait 1");
        // Each income text rises and fades over the next second.
        Assert.True(income[0].transform.position.y > y);
        Assert.True(income[0].canvasRenderer.GetAlpha() < 1);
        Assert.Equal("$450", GameObject.Find("Money").GetComponent<Text>().text);
    }

    [Fact]
    public void WaveSpreadsWaterShownByAlpha()
    {
        Play();
        Do("wait 7");
        WaterBehaviour water = Water(10, 5);
        Assert.True(water.WaterHeight > 0);
        // The alpha follows 1 − 1 / (height + 1); for a height of 1 it is 0.5.
        Assert.Equal(1 - 1 / (water.WaterHeight + 1), water.GetComponent<SpriteRenderer>().color.a, 4);
    }

    [Fact]
    public void TsunamiFillsTheBeachThenDrains()
    {
        Play();
        // Right after Play the tsunami's water is deeper at x 0 than at x 7 and ends before x 8,
        // and it stands still until the wave.
        Assert.True(Water(0, 3).WaterHeight > Water(7, 3).WaterHeight);
        Assert.True(Water(7, 3).WaterHeight > 0);
        Assert.Equal(0, Water(8, 3).WaterHeight);
        Assert.False(Water(0, 3).flowing);
        Do("wait 4");
        Assert.Equal(0, Water(0, 3).WaterHeight);
        Do("wait 1");
        // A second later every water tile is flowing.
        Assert.All(All<WaterBehaviour>(), water => Assert.True(water.flowing));
    }

    [Fact]
    public void LastWaveLoadsTheNextScene()
    {
        Play();
        // With two waves needed, the game leaves Sand for End after the second wave.
        GameObject.Find("GameManager").GetComponent<SceneSwitcher>().wavesUntillNextScene = 2;
        Until(() => SceneManager.GetActiveScene().name != "Sand");
        Assert.Equal("End", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LosingEveryHouseEndsTheGame()
    {
        Play();
        PlacementProperties[] houses = All<PlacementProperties>();
        // At the start the only PlacementProperties are the houses; all but the first are
        // destroyed.
        foreach (PlacementProperties house in houses.Skip(1)) house.DestroyPlacement();
        Do("wait 3");
        // With one house left the game goes on; once it is gone, the End scene loads.
        Assert.Equal("Sand", SceneManager.GetActiveScene().name);
        houses[0].DestroyPlacement();
        Do("wait 3");
        Assert.Equal("End", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HousesTakeOneOfTheirSprites()
    {
        Play();
        foreach (RandomizeSprite house in All<RandomizeSprite>())
        {
            Assert.Contains(house.GetComponent<SpriteRenderer>().sprite, house.randomSprites);
        }
    }
}
