/*
 * Floats a score label upward at 0.14 units per second. After 0.7 seconds it lowers the label's
 * alpha by 0.1 each frame, and once alpha reaches zero it destroys the object half a second later.
 */
using UnityEngine;

public class ScoreTextScript : MonoBehaviour
{

	private Color col;

	private Color outlineCol;

	private UILabel tMesh;

	private float vreme;

	private void Start()
	{
		tMesh = GetComponent<UILabel>();
		col = tMesh.color;
		outlineCol = tMesh.effectColor;
		vreme = Time.time;
	}

	private void Update()
	{
		base.transform.Translate(Vector3.up * Time.deltaTime * 0.14f);
		if (Time.time > vreme + 0.7f)
		{
			col = new Color(col.r, col.g, col.b, col.a - 0.1f);
			outlineCol = new Color(outlineCol.r, outlineCol.g, outlineCol.b, outlineCol.a - 0.1f);
			tMesh.color = col;
		}
		if (tMesh.color.a <= 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject, 0.5f);
		}
	}
}
