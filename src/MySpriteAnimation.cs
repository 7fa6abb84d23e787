using UnityEngine;

/// <summary>
/// Loops the sprite names in frames on this object's UISprite, fps frames a second, while enabled.
/// </summary>
public class MySpriteAnimation : MonoBehaviour
{
	public string[] frames;
	public float fps = 10f;

	UISprite m_Sprite;
	float m_Time;

	void Update()
	{
		if (frames == null || frames.Length == 0)
			return;
		if (!m_Sprite)
		{
			m_Sprite = GetComponent<UISprite>();
		}
		m_Time += Time.deltaTime;
		m_Sprite.spriteName = frames[(int)(m_Time * fps) % frames.Length];
	}
}
