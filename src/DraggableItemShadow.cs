/*
 * Base for drag shadows; its virtual Setup takes a string and does nothing here, leaving the
 * behaviour to subclasses.
 */
using UnityEngine;

public class DraggableItemShadow : UIComponent
{
    public virtual void Setup(string str)
    {
    }
}
