/*
 * Checks the rules behind the jobs: what a placement needs, how walls pick sprite and turn from
 * their neighbours, the camera's limits, and how each placement treats flowing water. The water
 * tests share Flood, which places one item and lets one water tile flow once without draining, so
 * the deltaWaterHeight of that tile's neighbours can be read straight after the update.
 */
using UnityEngine;
using Xunit;
using static Game;

// The rules and branches that the jobs rest on, related cases grouped
public class RuleTests
{
    [Fact]
    public void PlacingNeedsMoneyTheRightTerrainAndAFreeBuildableTile()
    {
        Play();
        Pick("Drainage");
        foreach ((int x, int y) in new[] { (5, -2), (0, -2) })
        {
            Place(x, y);
            // Both tiles are red and stay empty: one is the wrong terrain for a drain, the other
            // cannot be built on.
            Assert.Equal(Color.red, Tile(x, y).GetComponent<SpriteRenderer>().color);
            Assert.Equal(0, Tile(x, y).transform.childCount);
        }
        PlayerPrefs.SetInt("Money", 19);
        Place(2, -2);
        // With 19 the tile is still green, yet nothing is placed, because a drain costs 20: with
        // 40, one drain leaves 20.
        Assert.Equal(Color.green, Tile(2, -2).GetComponent<SpriteRenderer>().color);
        Assert.Equal(0, Tile(2, -2).transform.childCount);
        PlayerPrefs.SetInt("Money", 40);
        // The second click finds the tile taken and now red, so only one drain is placed.
        Do("click 0", "click 0");
        Assert.Equal(Color.red, Tile(2, -2).GetComponent<SpriteRenderer>().color);
        Assert.Equal(1, Tile(2, -2).transform.childCount);
        Assert.Equal(20, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void WallsTakeTheSpriteAndTurnOfTheirConnections()
    {
        Play();
        PlayerPrefs.SetInt("Money", 1000);
        Pick("Wall");
        // The layout gives a lone wall, three ends, a straight piece, two corners, a T-junction
        // and a crossing at (5, -3).
        foreach ((int x, int y) in new[] { (5, -2), (6, -2), (4, -3), (5, -3), (6, -3), (7, -3), (5, -4), (5, -5), (8, -6) }) Place(x, y);
        Do("wait 0.02");
        (int x, int y, string sprite, float turn)[] expected =
        {
            (8, -6, "Wall", 0), (4, -3, "WallOneSide", 90), (7, -3, "WallOneSide", -90), (5, -5, "WallOneSide", -180),
            (5, -4, "WallBothSides", 0), (5, -2, "WallCorner", 0), (6, -2, "WallCorner", -90), (6, -3, "WallTJunction", 90)
        };
        foreach ((int x, int y, string sprite, float turn) in expected)
        {
            Assert.Equal((sprite, turn), (Placed<SpriteRenderer>(x, y).sprite.name, Placed<Transform>(x, y).localEulerAngles.z));
        }
        // The crossing is checked by sprite only; its turn is not compared.
        Assert.Equal("WallCrossing", Placed<SpriteRenderer>(5, -3).sprite.name);
    }

    [Fact]
    public void CameraStaysWithinItsZoomLimitsAndBorders()
    {
        Play();
        Do("scroll 10");
        // The zoom stops at size 2 going in and 5 going out.
        Assert.Equal(2, Camera.main.orthographicSize);
        Do("scroll -0.9");
        Assert.Equal(5, Camera.main.orthographicSize);
        Do("mouse 400 300", "hold 2", "mouse 3000 300");
        // A far drag is stopped where the view's half width, 5 × aspect, meets the left border of
        // −2, and then the right border of 13.
        Assert.Equal(-2 + 5 * Camera.main.aspect, Camera.main.transform.position.x, 3);
        Do("mouse -3000 -3000", "release 2");
        Assert.Equal(13 - 5 * Camera.main.aspect, Camera.main.transform.position.x, 3);
        Assert.Equal(-3, Camera.main.transform.position.y, 3);

        Program.Start();
        Do("button PlayButton");
        CameraBehaviour view = GameObject.Find("Main Camera").GetComponent<CameraBehaviour>();
        (view.closestSize, view.farthestSize, view.leftBorder, view.rightBorder, view.downBorder, view.topBorder) = (5, 2, 13, -2, 2, -9);
        Do("wait 0.02");
        // One frame later each pair is back in ascending order.
        Assert.Equal((2f, 5f, -2, 13, -9, 2), (view.closestSize, view.farthestSize, view.leftBorder, view.rightBorder, view.downBorder, view.topBorder));
    }

    // Places on the beach, where the tsunami's water stands still and marks the placement's water tiles,
    // then lets water of the given height flow from the water tile left of the placement
    static (PlacementProperties placement, WaterBehaviour source) Flood(string placement, float height)
    {
        Play();
        // With the drain rate at 0, only the placement changes how much water moves.
        GameObject.Find("WaterTiles").GetComponent<WaterIndex>().drainRate = 0;
        Pick(placement);
        Place(2, -3);
        Do("wait 0.04");
        WaterBehaviour source = Water(3, 6);
        source.flowing = true;
        source.WaterHeight = height;
        source.UpdateWater();
        return (Placed<PlacementProperties>(2, -3), source);
    }

    /// <summary>
    /// Adds what the eight tiles around (x, y) gained in the last update.
    /// </summary>
    static float Received(int x, int y)
    {
        float received = 0;
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dy = -1; dy <= 1; dy++)
            {
                if (dx != 0 || dy != 0) received += Water(x + dx, y + dy).deltaWaterHeight;
            }
        }
        return received;
    }

    [Fact]
    public void BlockadeHoldsBackWeakerFlowAndLetsPartOfStrongerThrough()
    {
        (PlacementProperties wall, _) = Flood("Wall", 6);
        // A flow of height 6 gives the tile past the wall nothing and costs the wall health.
        Assert.Equal(0, Water(4, 6).deltaWaterHeight);
        Assert.True(wall.health < 30);

        wall.health = 5;
        WaterBehaviour right = Water(6, 6);
        right.flowing = true;
        right.WaterHeight = 60;
        right.UpdateWater();
        // At height 60 the weak wall lets some water through, at least 0.01 and still 0.01 less
        // than the free side tile, and is marked destroyed.
        Assert.InRange(Water(5, 6).deltaWaterHeight, 0.01f, Water(6, 7).deltaWaterHeight - 0.01f);
        Assert.True(wall.destroyed);
        Do("wait 2.5");
        // The destroyed wall is gone from its tile 2.5 seconds later.
        Assert.Null(Placed<PlacementProperties>(2, -3));
    }

    [Fact]
    public void DividerLosesHealthAndSpreadsTheFlow()
    {
        (PlacementProperties divider, WaterBehaviour source) = Flood("Divider", 6);
        Assert.True(divider.health < 30);
        Assert.True(Water(4, 6).deltaWaterHeight < Water(3, 7).deltaWaterHeight);
        // The neighbours gain 80% of what the source loses.
        Assert.Equal(-0.8f * source.deltaWaterHeight, Received(3, 6), 4);
    }

    [Fact]
    public void DrainageTakesWaterAway()
    {
        (_, WaterBehaviour source) = Flood("Drainage", 6);
        // The source loses all 6, but its neighbours gain only 3; the rest is taken away.
        Assert.Equal(-6, source.deltaWaterHeight, 4);
        Assert.Equal(3, Received(3, 6), 4);
    }
}
