/*
 * Shows a score in one TextMesh, either from an int through ToString or from a ready string.
 */
using UnityEngine;

public class EventScore : UIComponent
{
    public TextMesh number;

    public void Setup( int num)
    {
        TextControl.SetText(number, num.ToString());
    }

    public void Setup(string str)
    {
        TextControl.SetText(number, str);
    }
}
