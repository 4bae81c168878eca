using UnityEngine;

/// <summary>
/// A colour gate: a trigger tagged "ColorTrigger" and back in its pool when hit.
/// </summary>
public class ColorTrigger : PulledObject
{
    public ColorType currentColor;
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Indexed by ColorType: yellow, then purple.
    /// </summary>
    public Sprite[] sprites;

    public override void Activate()
    {
        currentColor = (ColorType)Random.Range(0, 2);
        spriteRenderer.sprite = sprites[(int)currentColor];
        gameObject.SetActive(true);
    }

    public override void Dectivate()
    {
        PutBack();
    }
}
