/*
 * Shows a grass, dirt or all-track icon for a track type, with no change for unmatched values.
 * Reset, called by the Unity editor, binds sprite to this object's tk2dSprite if it is unset.
 */
using UnityEngine;

public class HorseTrackType : UIComponent 
{
    public tk2dSprite sprite = null;
    
    public const string Grass = "Icon_Place_Grass";
    public const string Dirt  = "Icon_Place_Dirt";
    public const string All   = "Icon_Place_All";
    
    public void Setup(TrackType track)
    {
        switch(track)
        {
            case TrackType.Grass:
                sprite.SetSprite(Grass); break;
            case TrackType.Dirt:
                sprite.SetSprite(Dirt); break;
            case TrackType.All:
                sprite.SetSprite(All); break;
        }
    }
    
    public void Reset()
    {
        if(sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }
    }
    
}
