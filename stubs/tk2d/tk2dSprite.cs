// Stand-in for 2D Toolkit's tk2dSprite: it keeps its sprite id and sorting order; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public int SortingOrder;
	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}
