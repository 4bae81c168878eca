using UnityEngine;

/// <summary>
/// A power-up: a trigger tagged "PowerupTrigger", collected only in its expected colour.
/// </summary>
public class PowerupItem : PulledObject
{
    public ColorType expectedColor;
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Indexed by ColorType: yellow, then purple.
    /// </summary>
    public Sprite[] sprites;

    public override void Activate()
    {
        expectedColor = (ColorType)Random.Range(0, 2);
        spriteRenderer.sprite = sprites[(int)expectedColor];
        gameObject.SetActive(true);
    }

    public override void Dectivate()
    {
        PutBack();
    }
}
