/*
 * Holds the offset and factor in y = (terrainHeight + xOffset) × xMultupllyFactor.
 */
using UnityEngine;

public class CurveOffset 
{
    public float xOffset;
    public float xMultupllyFactor = 1;

    public CurveOffset(float xOffset, float xMultupllyFactor)
    {
        this.xOffset = xOffset;
        this.xMultupllyFactor = xMultupllyFactor;
    }
}
