/*
 * Holds a strength value and a grid reference, with no behaviour.
 */
using UnityEngine;

public class WaterAction : MonoBehaviour
{
    public int strength;
    public Gridfield waterGrid;
}
