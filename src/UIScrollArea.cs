/*
 * Scroll area holding one vertical and one horizontal ScrollView; Setup sizes the area, configures
 * the view for the chosen axis and hides the other one.
 */
using UnityEngine;

public class UIScrollArea : UIComponent 
{
	public ScrollView scrollView_V;
	public ScrollView scrollView_H;

    public UIScrollArea Create()
    {
        return ZALLALOR_ResourcesController.Create<UIScrollArea>( PrefabID.UIScrollArea );
    }

    public void Setup( Vector2 scrollAreaSize, ScrollView.Setting sSetting, DirectionAxis axis = DirectionAxis.Vertical )
    {
        // 因為有attachTarget, 所以改變size會影響sv得大小
        rectT.sizeDelta = scrollAreaSize;

        // Kept in step with sizeDelta so GetRect reports the new size.
        width = scrollAreaSize.x;
        height = scrollAreaSize.y;

        Setup(sSetting, axis);
    }

    public void Setup( ScrollView.Setting sSetting, DirectionAxis axis = DirectionAxis.Vertical )
    {
        // Any axis other than Vertical uses the horizontal view.
        if (axis == DirectionAxis.Vertical)
        {
            scrollView_V.Setup(sSetting);
            scrollView_H.gameObject.SetActive(false);
        }
        else
        {
            scrollView_H.Setup(sSetting);
            scrollView_V.gameObject.SetActive(false);
        }
    }
}
