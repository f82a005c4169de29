/*
 * Builds and drives the water grid. Start creates width × height cells, indexes them by grid
 * coordinates and by world position, and starts a coroutine that calls every cell's UpdateWater
 * each waterMovementSpeed seconds. The public methods add water along the left column, lay a
 * sloped flood over the beach, and turn flowing back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterIndex : MonoBehaviour
{
    public int height;
    public int width;
    public GameObject waterPrefab;
    public float waterHeight;
    public float waterMovementSpeed;
    public float drainRate;
    public int waveStrength;
    
    private GameObject[,] waterTiles;
    public float offset = .25f;
    private float snapping = 0.5f;

    private Hashtable tableWaterTiles;

    void Start()
    {
        waterTiles = new GameObject[width, height];
        for(int x = 0; x < width; x++)
        {
            for(int y = 0; y < height; y++)
            {
                // Cell (x, y) is placed at ((x - 0.5)·0.5, (0.5 - y)·0.5), so cell (0, 0) sits at
                // (-0.25, 0.25) and each row is 0.5 lower.
                GameObject instance = Instantiate(
                    waterPrefab, 
                    new Vector2((x-0.5f) * snapping, (-y + 0.5f) * snapping), 
                    transform.rotation, 
                    transform
                );
                instance.GetComponent<WaterBehaviour>().x = x;
                instance.GetComponent<WaterBehaviour>().y = y;
                instance.GetComponent<WaterBehaviour>().WaterHeight = waterHeight;
                instance.GetComponent<WaterBehaviour>().waterIndex = this;
                waterTiles[x, y] = instance;
            }
        }

        tableWaterTiles = new Hashtable();

        foreach(GameObject go in waterTiles) {
            // Lookups must reproduce these exact position values to find a cell.
            tableWaterTiles.Add(new Vector2(go.transform.position.x, go.transform.position.y), go);
        }

        StartCoroutine(UpdateWaterTiles());
    }

    IEnumerator UpdateWaterTiles()
    {
        yield return new WaitForSeconds(waterMovementSpeed);
        for(int i = 0; i < width; i++)
        {
            for(int j = 0; j < height; j++)
            {
                waterTiles[i, j].GetComponent<WaterBehaviour>().UpdateWater();
            }
        }
        // Each run chains the next, so the ticking never stops on its own.
        StartCoroutine(UpdateWaterTiles());
    }

    public GameObject GetTile(int x, int y)
    {
        if(x < 0 || x >= width || y < 0 || y >= height)
            return null; //void Feld
        else
            return waterTiles[x, y];
    }

    public GameObject FindTileByPosition(float x, float y)
    {
        if(tableWaterTiles.Contains(new Vector2(x, y)))
            return (GameObject) tableWaterTiles[new Vector2(x, y)];
        else
            return null;
    }

    public void ActivateWave(float strength)
    {
        for(int i = 0; i < height; i++)
        {
            waterTiles[0, i].GetComponent<WaterBehaviour>().WaterHeight += strength;
        }
    }

    public void StartTsunami(int beachWidth, float time)
    {
        float startHeight = 10;
        float landingHeight = startHeight;
        // This replaces any earlier drain rate: time 30 and waterMovementSpeed 0.5 give 10 / 60 /
        // 2.5 ≈ 0.067.
        drainRate = ((startHeight / (time / waterMovementSpeed)) / 2.5f);
        // Floods the first (beachWidth + 1)·2 columns with a falling slope, which must not exceed
        // width: beachWidth 4 gives 10 columns at heights 10, 9, … 1. Flowing stays off until
        // ActivateFlowing.
        for(int i = 0; i < ((beachWidth + 1) * 2); i++)
        {
            for(int j = 0; j < height; j++)
            {
                if(waterTiles[i, j] != null)
                {
                    waterTiles[i, j].GetComponent<WaterBehaviour>().WaterHeight += landingHeight;
                    waterTiles[i, j].GetComponent<WaterBehaviour>().flowing = false;
                }
            }
            landingHeight -= (startHeight / ((beachWidth + 1) * 2));
        }
    }

    public void ActivateFlowing()
    {
        foreach(GameObject tile in waterTiles)
        {
            tile.GetComponent<WaterBehaviour>().flowing = true;
        }
    }
}
