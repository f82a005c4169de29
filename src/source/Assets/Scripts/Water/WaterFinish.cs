/*
 * Watches one column of the water grid and records, per row, whether that cell's height exceeds
 * treshold; GetArrivedTilesCount reports how many rows are wet.
 */
using UnityEngine;

public class WaterFinish : MonoBehaviour
{
    /// <summary>
    /// Used only for the gizmo; integer division makes the drawn line reach 25 units each way.
    /// </summary>
    int height = 50;

    private WaterIndex waterIndex;
    private bool[] tilesArrived;
    public float treshold;
    void Start()
    {
        waterIndex = GameObject.Find("WaterTiles").GetComponent<WaterIndex>();
        tilesArrived = new bool[waterIndex.height];
    }

    void Update()
    {
        float offset = 0.25f;
        float snapping = 0.5f;
        for(int i = 0; i < waterIndex.height; i++)
        {
            // Row i lies at y = 0.25 - 0.5·i, matching WaterIndex's layout, and x must equal a
            // cell's x exactly; a row with no matching cell keeps its previous value.
            GameObject currentTile = waterIndex.FindTileByPosition(transform.localPosition.x, offset - (snapping * i));
            if(currentTile != null)
            {
                if(currentTile.GetComponent<WaterBehaviour>().WaterHeight > treshold)
                {
                    tilesArrived[i] = true;
                }
                else
                {
                    tilesArrived[i] = false;
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position + new Vector3(0, height / 2, 0), transform.position - new Vector3(0, height / 2, 0));
    }

    public int GetArrivedTilesCount()
    {
        int arrived = 0;
        for(int i = 0; i < tilesArrived.Length; i++)
        {
            if(tilesArrived[i]) arrived++;
        }
        return arrived;
    }
}
