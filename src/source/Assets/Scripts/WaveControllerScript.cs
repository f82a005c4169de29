/*
 * Runs the cycle of build phases and waves. BuildClock counts the build time down once a second,
 * then SendWave starts a wave. FixedUpdate feeds the wave until more than 10 rows reach the far
 * border. It then waits for the shore to fall below 10 wet rows, moves the border 4 units right
 * and opens the next build phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaveControllerScript : MonoBehaviour
{
    public int waveNumber = 0;
    private WaterIndex waterGrid;
    public int buildDuration;
    public int shoreLine;
    private float waveHeight;
    public float waveHeightStart;
    public float waveHeightIncrease;

    private bool waving = false;
    private bool BuildPhase = false;
    private int secondsTillNextWave = 0;
    public AudioSource mainMusic;
    public AudioSource waveMusic;

    private WaterFinish rightBorder;
    private WaterFinish leftBorder;

    public UIScript timeAndMoney;

    private Currency currency;

    // Start is called before the first frame update
    void Start()
    {
        currency = GameObject.Find("Grid").GetComponent<Currency>();
        waterGrid = GameObject.Find("WaterTiles").GetComponent<WaterIndex>();
        rightBorder = GameObject.Find("WaterFinish").GetComponent<WaterFinish>();
        leftBorder = GameObject.Find("WaterShore").GetComponent<WaterFinish>();
        secondsTillNextWave = buildDuration;
        waveHeight = waveHeightStart;
        // StartBuild sets drainRate to 0.1, but StartTsunami immediately replaces it with its own
        // computed rate.
        StartBuild();
        waterGrid.StartTsunami(shoreLine, buildDuration);
    }

    IEnumerator BuildClock()
    {
        yield return new WaitForSeconds(1);
        secondsTillNextWave--;
        timeAndMoney.UpdateTime(secondsTillNextWave);
        if(secondsTillNextWave == 0)
        {
            SendWave();
        } else StartCoroutine(BuildClock());
    }

    private void SendWave()
    {
        mainMusic.Stop();
        waveMusic.Play();
        BuildPhase = false;
        // With drain off, the wave's water is lost only where Divider or Drainage cells reduce the
        // shares passed on.
        waterGrid.drainRate = 0;
        waterGrid.ActivateFlowing();
        secondsTillNextWave = buildDuration;
        waterGrid.ActivateWave(waveHeight);
        waving = true;
        GetComponent<TileSelector>().canBuild = false;
    }

    private void StartBuild()
    {
        mainMusic.Play();
        waveMusic.Stop();
        BuildPhase = true;
        // House income is paid from the second build phase onward, not before the first wave.
        if(waveNumber != 0)
        {
            currency.CalculateHouseIncome();
        }
        waveNumber += 1;
        secondsTillNextWave = buildDuration;
        // The first wave already includes one increase, so its height is waveHeightStart +
        // waveHeightIncrease.
        waveHeight += waveHeightIncrease;
        GetComponent<TileSelector>().canBuild = true;
        StartCoroutine(BuildClock());
        waterGrid.drainRate = 0.1f;
    }

    void FixedUpdate()
    {
        if (waving) {
            // Column 0 gains waveHeight on every fixed step while waving, on top of the single
            // pulse from SendWave.
            waterGrid.ActivateWave(waveHeight);
        }
        
        if(rightBorder.GetArrivedTilesCount() > 10 && waving && !BuildPhase)
        {
            waving = false;
            waterGrid.drainRate = 0.05f;
        }
        else if(leftBorder.GetArrivedTilesCount() < 10 && !waving && !BuildPhase)
        {
            rightBorder.transform.position += new Vector3(4, 0, 0);
            StartBuild();
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(new Vector3(shoreLine, 10000, 0), new Vector3(shoreLine, -10000, 0));
    }
}
