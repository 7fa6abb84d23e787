// Stand-in for the NGUI interface kit: UIPanel, which groups the widgets below it; it keeps its
// clip mask texture and its alpha, which fades every widget below it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Texture2D clipTexture;
	public float alpha = 1f;
}
