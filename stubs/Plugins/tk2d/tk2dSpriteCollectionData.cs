// Stand-in for 2D Toolkit (tk2dSpriteCollectionData): a sprite collection; only passed to SetSprite, it holds no sprites.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour {
}
