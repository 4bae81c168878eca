using UnityEngine;

/// <summary>
/// Serializable lets Unity save and show these fields in the Inspector.
/// </summary>
[System.Serializable]
public struct ShakeSetings
{
 public float shake_decay;
 public float baseShake_intensity;
}

public enum ShakeType
{
 WrongMove
}
