/*
 * Named tile shapes, from Open through Full, for tile selection.
 */
using UnityEngine;

public enum TileType
{
    Open, Single, Straight, Corner, End, Full
}
