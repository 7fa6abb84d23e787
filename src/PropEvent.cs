using UnityEngine;

/// <summary>
/// An item button "ButtonItem0N" of the game scene: a click plays the press effect and uses item
/// slot N-1 through InGameManager.DoButtonUseItem.
/// </summary>
public class PropEvent : MonoBehaviour
{
	void OnClick()
	{
		ClickEff();
		GameObject.Find("Root").GetComponent<InGameManager>().DoButtonUseItem(int.Parse(name.Remove(0, 10)) - 1);
	}

	// 按下效果
	public void ClickEff()
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		animation.Play();
	}
}
