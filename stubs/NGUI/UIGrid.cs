// Stand-in for the NGUI interface kit: UIGrid, which lays out its children; when repositionNow is
// set it places the active children in one column, cellHeight apart, on its next Update.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	void Reposition()
	{
		int row = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf)
			{
				continue;
			}
			t.localPosition = new Vector3(0f, 0f - cellHeight * row, t.localPosition.z);
			row++;
		}
	}
}
