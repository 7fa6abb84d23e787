// Stand-in for the NGUI interface kit: UIWidget, the base of every drawn element, keeping the
// colour, depth and size that the game sets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public int depth;
	public int width = 100;
	public int height = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	// Whether the widget shows at all: a disabled or fully transparent widget draws nothing, nor
	// one under a panel faded to nothing.
	protected bool IsShown
	{
		get
		{
			if (!enabled || mColor.a <= 0f)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (UIPanel panel in t.gameObject.GetComponents<UIPanel>())
				{
					if (panel.alpha <= 0f)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
