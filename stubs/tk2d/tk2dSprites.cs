// Stand-in for the 2D Toolkit sprite components (tk2dBaseSprite and its sprite kinds, sprite collections).
using UnityEngine;

public class tk2dSpriteCollectionData : Object
{
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	/// Name of the sprite shown (a sprite id is kept as its number text); the host prints it.
	public string spriteName;

	public void SetSprite(string name) { spriteName = name; }
	public void SetSprite(int spriteId) { spriteName = spriteId.ToString(); }
	public void SetSprite(tk2dSpriteCollectionData collection, string name) { spriteName = name; }
	public virtual Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50, 50);
	public override Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(dimensions.x, dimensions.y, 0));
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50, 50);
	public override Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(dimensions.x, dimensions.y, 0));
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	/// Visible part of the sprite, in 0..1 of its size (x, y, width, height).
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}
