/*
 * Simulates one cell of the water grid. On each tick from WaterIndex, UpdateWater splits this
 * cell's height among its eight neighbours by weight, damaging or deflecting placed objects in the
 * way, and collects the results in each neighbour's deltaWaterHeight. LateUpdate then applies that
 * change and the drain, and the WaterHeight setter turns the height into sprite transparency.
 */
using UnityEngine;

public class WaterBehaviour : MonoBehaviour
{
    [SerializeField] float waterHeight;
    public float deltaWaterHeight;
    public float waterRemainder;
    public int x;
    public int y;

    public bool isOccupied = false;
    public string occupantType;
    public GameObject occupier;

    private Gridfield groundTiles;

    public bool flowing = true;
    public WaterIndex waterIndex;

    private GameObject gameManager;

    /// <summary>
    /// Flow weight per neighbour, indexed like GetNeighbours: even i gives (1 % 2) + 1 = 2 for the
    /// orthogonal directions, odd i gives 1 for the diagonals, so fresh weights sum to 12.
    /// </summary>
    public float[] direction;
    public bool hasDirection = false;

    void Start()
    {
        direction = new float[8];
        for(int i = 0; i < direction.Length; i++)
        {
            direction[i] = (((i + 1) % 2) + 1);
        }
    }

    void LateUpdate()
    {
        // Changes are applied only here, so every cell in a tick reads heights before any of them
        // move.
        WaterHeight += deltaWaterHeight;
        float drainRate = transform.parent.GetComponent<WaterIndex>().drainRate;

        // Drain never takes the height below zero: with drainRate 0.1, a height of 0.05 becomes 0
        // rather than -0.05.
        if(waterHeight > drainRate)
            WaterHeight -= drainRate;
        else
            WaterHeight = 0;
        deltaWaterHeight = 0;
    }

    public void UpdateWater()
    {
        if(WaterHeight > 0.01f && flowing)
        {
            NewDirectionalFlow(waterHeight);
        }

        // An occupied cell shows how wet its four orthogonal neighbours are instead of its own
        // height: each adds 1 - 1/(h+1), and the sum is halved.
        if(isOccupied && !occupier.GetComponent<PlacementProperties>().destroyed)
        {
            GameObject[] neighbours = GetNeighbours();
            Color color = GetComponent<SpriteRenderer>().color;
            float opacity = 0;
            for(int i = 0; i < 8; i += 2)
            {

                if(neighbours[i] != null)
                {
                    opacity += 1 - (1 / (neighbours[i].GetComponent<WaterBehaviour>().waterHeight + 1));
                }
            }
            opacity /= 2;
            color.a = opacity;
            GetComponent<SpriteRenderer>().color = color;
        }
    }

    /// <summary>
    /// The first pass adjusts weights for missing cells and occupants, and the second pass moves
    /// the water. total is recomputed after every weight change so that each share divides by the
    /// current sum.
    /// </summary>
    private void NewDirectionalFlow(float stepWaterHeight)
    {
        GameObject[] neighbours = GetNeighbours();
        float total = GetTotalFraction();
        float drainage = 1;
        for(int i = 0; i < neighbours.Length; i++)
        {
            if(neighbours[i] == null)
            {
                // Off-grid neighbours get no share; at a corner with only right, down-right and
                // down present, total becomes 2 + 1 + 2 = 5.
                direction[i] = 0;
                total = GetTotalFraction();
            }
            else
            {
                WaterBehaviour waterTile = neighbours[i].GetComponent<WaterBehaviour>();
                if(waterTile.isOccupied)
                {
                    PlacementProperties occupier = waterTile.occupier.GetComponent<PlacementProperties>();
                    if(waterTile.occupantType == "Blockade")
                    {
                        // A blockade stronger than the incoming share closes this direction
                        // entirely, but still loses health equal to that share.
                        if(!occupier.destroyed && occupier.strength > waterHeight * (1 - waterRemainder) * direction[i] / total)
                        {
                            occupier.health -= waterHeight * (1 - waterRemainder) * direction[i] / total;
                            if(occupier.health < 0)
                            {
                                occupier.DestroyPlacement();
                            }
                            direction[i] = 0;
                            total = GetTotalFraction();
                        }
                        else if(!occupier.destroyed)
                        {
                            occupier.health -= waterHeight * (1 - waterRemainder) * direction[i] / total;
                            if(occupier.health < 0)
                            {
                                occupier.DestroyPlacement();
                            }
                            // A weaker blockade lets part through: strength 1 against a share of 4
                            // keeps 1 - 1/4 = 75 percent of the weight.
                            direction[i] *= (1 - (occupier.strength / (waterHeight * (1 - waterRemainder) * direction[i] / total)));
                            total = GetTotalFraction();
                        }
                    }
                    else if(waterTile.occupantType == "Divider")
                    {
                        occupier.health -= waterHeight * (1 - waterRemainder) * direction[i] / total;
                        // drainage is one value for the whole step, so the last Divider or
                        // Drainage neighbour sets the loss for every neighbour's share; Drainage
                        // strength 2, for example, gives 0.5.
                        drainage = 0.8f;
                        if(occupier.health < 0)
                        {
                            occupier.DestroyPlacement();
                        }
                        direction[i] /= occupier.strength;
                        total = GetTotalFraction();
                    }
                    else if(waterTile.occupantType == "Drainage")
                    {
                        drainage = (1 / occupier.strength);
                    }
                    
                }
            }
            
        }

        for(int i = 0; i < neighbours.Length; i++)
        {
            if(neighbours[i] != null)
            {
                // Receivers get the share times drainage, while this cell loses the full share, so
                // drainage below 1 removes water. With height 2, no remainder and default weights,
                // the right neighbour gets 2·2/12 ≈ 0.33 and a diagonal ≈ 0.17.
                neighbours[i].GetComponent<WaterBehaviour>().deltaWaterHeight += (1 - waterRemainder) 
                * (direction[i] / total) 
                * stepWaterHeight * drainage;
                // Copying this weight into the neighbour's matching slot makes that cell's next
                // outflow lean the same way.
                neighbours[i].GetComponent<WaterBehaviour>().direction[i] = direction[i];
                deltaWaterHeight -= (1 - waterRemainder) * (direction[i] / total) * stepWaterHeight;
            }
        }
    }

    /// <summary>
    /// If all weights have reached zero, restores the defaults and returns their sum of 12, so the
    /// result is never zero.
    /// </summary>
    private float GetTotalFraction()
    {
        float total = 0;
        for(int i = 0; i < direction.Length; i++)
        {
            total += direction[i];
        }

        if(total == 0)
        {
            direction = new float[8];
            for(int i = 0; i < direction.Length; i++)
            {
                direction[i] = (((i + 1) % 2) + 1);
            }
            total = 12;
        }
        return total;
    }

    // Returns all neighbouring water tiles in the order 
    // 0: rechts, 1: rechtsonder, 2: onder, 3: linksonder, 4: links, 5: linksboven, 6: boven, 7: rechtsboven
    // Natürlich wird überlauf am Rand verhindert und void Felder ignoriert
    private GameObject[] GetNeighbours()
    {
        GameObject[] neighbours = new GameObject[8];
        neighbours[0] = waterIndex.GetTile(x + 1, y);
        neighbours[1] = waterIndex.GetTile(x + 1, y + 1);
        neighbours[2] = waterIndex.GetTile(x,     y + 1);
        neighbours[3] = waterIndex.GetTile(x - 1, y + 1);
        neighbours[4] = waterIndex.GetTile(x - 1, y);
        neighbours[5] = waterIndex.GetTile(x - 1, y - 1);
        neighbours[6] = waterIndex.GetTile(x,     y - 1);
        neighbours[7] = waterIndex.GetTile(x + 1, y - 1);

        return neighbours;
    }

    /// <summary>
    /// The alpha is 1 - 1/(h+1), so a height of 0 is invisible, 1 gives 0.5 and 3 gives 0.75;
    /// occupied cells with an intact occupier keep the alpha that UpdateWater gives them.
    /// </summary>
    public float WaterHeight
    {
        get { return waterHeight; }
        set { 
            waterHeight = value;
            if(!isOccupied || occupier.GetComponent<PlacementProperties>().destroyed)
            {
                Color color = GetComponent<SpriteRenderer>().color;
                color.a = 1 - (1 / (waterHeight + 1));
                GetComponent<SpriteRenderer>().color = color;
            }
        }
    }
}
