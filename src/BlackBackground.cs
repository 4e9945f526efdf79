/*
 * Wraps a UIComponent in a sized background. The target is reparented here, centred and moved 5
 * units along z, and the sprite and this component's own width and height take the size.
 */
using UnityEngine;

public class BlackBackground : UIComponent
{
    public tk2dSlicedSprite bg;

    public void Setup(Vector2 size, UIComponent target)
    {
        target.transform.SetParent(transform);
        target.transform.localPosition = new Vector3(0f, 0f, -5f);
        bg.dimensions = size;
        width = size.x;
        height = size.y;
    }
    public void Setup(UIComponent target)
    {
        // The background adds 20 to each dimension: a 100 by 50 target gives 120 by 70, which is
        // 10 on each side.
        Setup(new Vector2(target.width + 20, target.height + 20), target);
    }
}
