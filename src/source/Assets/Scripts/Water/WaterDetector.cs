/*
 * Marks the water cells under a placed object as occupied so the water simulation reacts to it.
 * Each frame it looks up the four cells offset diagonally by WaterIndex.offset around the object.
 * It claims the wet ones with its type name, releases them once the object is destroyed, and frees
 * dry cells that received no water this frame.
 */
using UnityEngine;

public class WaterDetector : MonoBehaviour
{
    private WaterIndex waterIndex;
    void Start()
    {
        waterIndex = GameObject.Find("WaterTiles").GetComponent<WaterIndex>();
    }

    void Update()
    {
        GameObject[] occupiedTiles = new GameObject[4];
        // FindTileByPosition needs exact coordinates, so the object's position plus or minus
        // offset must fall on cell positions.
        occupiedTiles[0] = waterIndex.FindTileByPosition(transform.position.x - waterIndex.offset, transform.position.y + waterIndex.offset);
        occupiedTiles[1] = waterIndex.FindTileByPosition(transform.position.x + waterIndex.offset, transform.position.y + waterIndex.offset);
        occupiedTiles[2] = waterIndex.FindTileByPosition(transform.position.x - waterIndex.offset, transform.position.y - waterIndex.offset);
        occupiedTiles[3] = waterIndex.FindTileByPosition(transform.position.x + waterIndex.offset, transform.position.y - waterIndex.offset);

        foreach(GameObject tile in occupiedTiles)
        {
            if(tile != null && tile.GetComponent<WaterBehaviour>().WaterHeight > 0)
            {
                if(!GetComponent<PlacementProperties>().destroyed)
                {
                    tile.GetComponent<WaterBehaviour>().isOccupied = true;
                    tile.GetComponent<WaterBehaviour>().occupier = gameObject;
                    tile.GetComponent<WaterBehaviour>().occupantType = gameObject.GetComponent<PlacementProperties>().type.ToString();
                }
                else
                {
                    tile.GetComponent<WaterBehaviour>().isOccupied = false;
                }
                
            }
            else if(tile != null && tile.GetComponent<WaterBehaviour>().deltaWaterHeight == 0)
                tile.GetComponent<WaterBehaviour>().isOccupied = false;
            
        }
    }
}
