/// <summary>
/// Race settings set in the scene.
/// </summary>
[System.Serializable]
public class GameData
{
    public float raceDistance;
}
