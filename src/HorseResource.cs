/*
 * Loads the HorseAsset ScriptableObject from Resources; Create does nothing.
 */
using UnityEngine;

public class HorseResource : ScriptableObject
{
    public static void Create()
    {
    }

    public static HorseResource Load()
    {
        return Resources.Load<HorseResource>("HorseAsset");
    }
}
