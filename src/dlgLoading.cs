using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loading mask on "dlgLoading/panel_loading_mask". DoLoading fades the mask in and then leaves
/// by the way Player.LoadingState names; DoLoadingStart fades it out over the new scene, hides
/// "dlgLoading" and raises LoadOutEvent.
/// </summary>
public class dlgLoading : MonoBehaviour
{
	public event EventHandler LoadOutEvent;

	public float m_FadeTime = 0.5f;

	// 进入加载（遮罩出现后切换场景）
	public void DoLoading()
	{
		StopAllCoroutines();
		StartCoroutine(LoadingIn());
	}

	// 加载结束（遮罩消失）
	public void DoLoadingStart()
	{
		StopAllCoroutines();
		StartCoroutine(LoadingOut());
	}

	IEnumerator LoadingIn()
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundLoadingOdlazi").audio.Play();
		}
		UIPanel panel = GetComponent<UIPanel>();
		for (float t = 0f; t < m_FadeTime; t += Time.deltaTime)
		{
			panel.alpha = t / m_FadeTime;
			yield return null;
		}
		panel.alpha = 1f;

		switch (elSingleton<Player>.Instance.LoadingState)
		{
			case LoadingEnum.BeginToMap:
			case LoadingEnum.GameToMap:
				Application.LoadLevel("Mapscena");
				break;
			case LoadingEnum.MapToGame:
				Application.LoadLevel("GameScene");
				break;
			case LoadingEnum.ChangeLevelMode:
				// Same scene: the map swaps its world panels and calls DoLoadingStart itself.
				LevelSelectionScript script = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
				script.StartCoroutine(script.ChangeModeLoading());
				break;
		}
	}

	IEnumerator LoadingOut()
	{
		UIPanel panel = GetComponent<UIPanel>();
		for (float t = m_FadeTime; t > 0f; t -= Time.deltaTime)
		{
			panel.alpha = t / m_FadeTime;
			yield return null;
		}
		panel.alpha = 0f;

		// Hidden before the event, so a handler may start the next loading.
		transform.parent.gameObject.SetActive(false);
		if (LoadOutEvent != null)
		{
			LoadOutEvent(this, EventArgs.Empty);
		}
	}
}
