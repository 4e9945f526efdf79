// Stand-in for 2D Toolkit (tk2dSprite): a plain sprite; all its state lives in tk2dBaseSprite.
using UnityEngine;

public class tk2dSprite : tk2dBaseSprite {
}
