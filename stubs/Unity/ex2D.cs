// Stands in for the ex2D plug-in (global namespace): exPlane with its Anchor and ClipInfo, exSpriteBase,
// exSprite and exAtlas. A sprite holds what is set; Host.Screen lists it. The atlases are blank
// placeholders: an atlas answers every element name with a blank element (64x64, or the size
// Resources.Sizes gives the name).
using UnityEngine;

public class exPlane : MonoBehaviour
{
	public enum Anchor { TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BotLeft, BotCenter, BotRight }

	public class ClipInfo
	{
		public bool clipped;
		public float top, bottom, left, right;
	}

	public Anchor anchor = Anchor.MidCenter;
	public float width, height;
	public ClipInfo clipInfo = new ClipInfo();
}

public class exSpriteBase : exPlane
{
	public Color color = Color.white;
	public bool customSize;
}

public class exSprite : exSpriteBase
{
	internal exAtlas atlas;
	internal int index = -1;

	// Shows element index of the atlas; a sprite without a forced size takes the element's size.
	public void SetSprite(exAtlas atlas, int index)
	{
		this.atlas = atlas;
		this.index = index;
		if (!customSize)
		{
			width = atlas.elements[index].width;
			height = atlas.elements[index].height;
		}
	}
}

public class exAtlas : UnityEngine.Object
{
	public class Element
	{
		public string name;
		public int width, height;
	}

	public Element[] elements = new Element[0];

	// The placeholder atlas holds every name: an unknown name is added as a blank element.
	public int GetIndexByName(string name)
	{
		for (int i = 0; i < elements.Length; i++)
			if (elements[i].name == name) return i;
		System.Array.Resize(ref elements, elements.Length + 1);
		Element e = new Element { name = name };
		Resources.PlaceholderOf(name, out e.width, out e.height);
		elements[elements.Length - 1] = e;
		return elements.Length - 1;
	}
}
