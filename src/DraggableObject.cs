/*
 * Passes setup through to its DraggableButton. The ScrollView overload also sets a drop handler
 * that logs, and SetupShadowGameObject hands over a shadow template and sets isImmortal on the
 * button.
 */
using UnityEngine;

public class DraggableObject : UIComponent
{
    public tk2dSprite       sprite;
    public DraggableButton  button;

    public void Setup(ScrollView in_scrollView)
    {
        button.Setup(in_scrollView);
        // OnItemDrop is assigned with =, so it replaces any handler set earlier.
        button.OnItemDrop = () => { Debug.Log(name + " Dropped"); };
    }

    public void Setup()
    {
        button.Setup();
    }

    public void SetupShadowGameObject(GameObject shadowTemplate)
    {
        button.SetupShadowGameObject(shadowTemplate);
        button.isImmortal = true;
    }
}
