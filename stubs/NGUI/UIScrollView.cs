// Stand-in for the NGUI interface kit: UIScrollView, a dragged list or map; moving it shifts its
// transform. Nothing drags it here, so it never reports a drag in progress.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public bool isDragging
	{
		get { return false; }
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
	}

	// NGUI updates the attached scroll bars here; there are none.
	public void UpdatePosition()
	{
	}
}
