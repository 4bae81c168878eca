using UnityEngine;

public class TerrainGenerator : MSingleton<TerrainGenerator>
{
    /// <summary>
    /// A fixed sum of sines, so every client gets the same hills for the same x; 0 at x 0.
    /// </summary>
    public float GetHeight(float x)
    {
        return Mathf.Sin(x * 0.15f) * 1.2f + Mathf.Sin(x * 0.41f) * 0.4f;
    }
}
