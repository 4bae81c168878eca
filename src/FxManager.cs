using UnityEngine;

public class FxManager : MSingleton<FxManager>
{
    /// <summary>
    /// Indexed by FxType: explosion, then blast. Each prefab removes itself with DestroyDelayed.
    /// </summary>
    public GameObject[] fxPrefabs;

    public void CreateFx(FxType type, Vector3 position)
    {
        Instantiate(fxPrefabs[(int)type], position, Quaternion.identity);
    }
}
