/*
 * Sets up the world-one tutorial overlays for the loaded level, spawns short-lived tweened effect
 * copies, and drives the constellation skill button. A press starts PressProperSkill, which shows
 * a skill hint after a delay, and the release hides it again. The press and release paths share
 * ProperPress and properPressWaiting. A tap goes through DoButtonProperSkill, which checks game
 * state and player data in a fixed order and then either shows a dialog or starts UseProperSkill;
 * the purchase dialog calls back into BuyProperSkill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
	private void TutorialHandler()
	{
		// Level 6 of world one skips the tutorial flags, but the lock on moves and the coroutine
		// below still apply to it and to every other level.
		if (LoadLevel != 6 && LoadWorld == 1)
		{
			tutorijalActive = true;
			tutorijalOnThisLevel = true;
		}
		potezDozvoljen = false;
		// Each world-one level from 1 to 5 has its own position for the small tutorial holder; any
		// other level leaves it where it is.
		if (LoadLevel == 1 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-20.34677f, -7.328f, -21.98979f);
		}
		else if (LoadLevel == 2 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-18.4677f, -7.15f, -21.98979f);
		}
		else if (LoadLevel == 3 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-18.4677f, -7.15f, -21.98979f);
		}
		else if (LoadLevel == 4 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-17.4677f, -4.15f, -21.98979f);
		}
		else if (LoadLevel == 5 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-18.36949f, -7.36726f, -21.98979f);
		}
		// Per level, the darkening overlay is moved and single dark layers have their renderer or
		// collider toggled. Some toggles undo the previous level's: level 3 disables the layer-4
		// collider that level 2 enabled, and level 4 resets the rotation that level 3 set.
		if (LoadLevel == 2 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial zatamljenje holder").transform.localPosition = new Vector3(-5.074f, -6.382f, -22.01f);
			GameObject.Find("Tamni lejer1").renderer.enabled = false;
			GameObject.Find("Tamni lejer4").collider.enabled = true;
		}
		if (LoadLevel == 3 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial zatamljenje holder").transform.localPosition = new Vector3(-3.043f, -4.419f, -22.01f);
			GameObject.Find("Tutorial zatamljenje holder").transform.rotation = Quaternion.Euler(0f, 0f, 180f);
			GameObject.Find("Tamni lejer1").renderer.enabled = false;
			GameObject.Find("Tamni lejer7").renderer.enabled = false;
			GameObject.Find("Tamni lejer4").collider.enabled = false;
			GameObject.Find("Tamni lejer2").collider.enabled = true;
			GameObject.Find("Tamni lejer6").collider.enabled = true;
		}
		if (LoadLevel == 4 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial zatamljenje holder").transform.localPosition = new Vector3(-7.119398f, -1.319f, -22.01f);
			GameObject.Find("Tutorial zatamljenje holder").transform.rotation = Quaternion.identity;
			GameObject.Find("Tamni lejer1").renderer.enabled = false;
			GameObject.Find("Tamni lejer5").renderer.enabled = false;
		}
		if (LoadLevel == 5 && LoadWorld == 1)
		{
			GameObject.Find("Tutorial zatamljenje holder").transform.localPosition = new Vector3(-5.119398f, -6.389f, -22.01f);
			GameObject.Find("Tamni lejer2").renderer.enabled = true;
			GameObject.Find("Tamni lejer4").renderer.enabled = true;
		}
		// The tutorial material starts fully transparent, with alpha 0.
		this.tutorialMaterijal.color = new Color(0f, 0f, 0f, 0f);
		base.StartCoroutine("TutorijalMethod");
	}
	/// <summary>
	/// Sets only the active flag, without TutorialHandler's overlay setup, move lock or coroutine.
	/// </summary>
	private void TutorialHandler2()
	{
		this.tutorijalActive = true;
	}
	/// <summary>
	/// A null or destroyed obj returns without spawning. The copy's start z is forced to 0 while
	/// its end keeps toPos.z, and the copy is destroyed after 2 seconds whether or not the tween
	/// has finished.
	/// </summary>
	public void FlayEff(GameObject obj, Vector3 fromPos, Vector3 toPos)
	{
		if (!obj)
		{
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(obj) as GameObject;
		gameObject.transform.parent = this.lopticeHolder;
		gameObject.transform.localPosition = new Vector3(toPos.x, toPos.y, toPos.z);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localRotation = Quaternion.identity;
		// The prefab must carry a TweenPosition, or component is null here.
		TweenPosition component = gameObject.GetComponent<TweenPosition>();
		component.from.x = fromPos.x;
		component.from.y = fromPos.y;
		component.from.z = 0f;
		component.to.x = toPos.x;
		component.to.y = toPos.y;
		component.to.z = toPos.z;
		component.Play();
		UnityEngine.Object.Destroy(gameObject, 2f);
	}
	private void BuyProperSkill(object sender, EventArgs d)
	{
		// Confirm callback of the purchase dialog; sender and arguments are ignored.
		elSingleton<Player>.Instance.BuyProperSkill();
	}

	/// <summary>
	/// obj is ignored, and each press or release runs as its own coroutine.
	/// </summary>
	private void DoPressProperSkill(GameObject obj, bool state)
	{
		base.StartCoroutine(PressProperSkill(state));
	}

	/// <summary>
	/// A press waits 0.4 s before showing the skill hint, so a quick tap never shows it. Releasing
	/// during that wait sets ProperPress to true instead of clearing anything.
	/// </summary>
	private IEnumerator PressProperSkill(bool state)
	{
		if (state)
		{
			// Marks the 0.4 s window so that a release arriving during it can be detected.
			properPressWaiting = true;
			yield return new WaitForSeconds(0.4f);
			properPressWaiting = false;
			// The hint only opens when no other skill or prop tool is active and the game is
			// neither ending nor restarting. Otherwise ProperPress is cleared.
			if (!ProperPress && !endOfGame && !restarting && CurProperState == -1 && (int)m_PropToolsState == 0)
			{
				ProperPress = true;
				tubiao_xuanzhong.gameObject.SetActive(true);
				itemTipsIcon.spriteName = string.Empty;
				// The hint text is picked from XingzuoSkill by the player's m_constellation.
				itemTipsLabel.text = LanguageManager.XingzuoSkill[elSingleton<Player>.Instance.m_constellation].ToString();
				ShowBackEff(true);
				itemTipsBG.SetActive(false);
				toolBar.animation.Play("itemChange");
				sprite_ditu.color = new Color(0.2f, 0.2f, 0.2f, 1f);
				tubiao_xuanzhong.Play();
			}
			else
			{
				// This also clears the flag that a quick release set during the wait.
				ProperPress = false;
			}
		}
		else
		{
			if (ProperPress)
			{
				// Reverses the press side's changes to the back effect, tips background, tool bar,
				// map tint and selection icon.
				ShowBackEff(false);
				itemTipsBG.SetActive(true);
				toolBar.animation.Play("itemChange02");
				sprite_ditu.color = new Color(1f, 1f, 1f, 1f);
				tubiao_xuanzhong.gameObject.SetActive(false);
				ProperPress = false;
				yield break;
			}
			// Release at 0.2 s: ProperPress becomes true, so at 0.4 s the press check fails and
			// clears the flag without showing the hint.
			if (properPressWaiting)
			{
				ProperPress = true;
			}
		}
	}

	public void DoButtonProperSkill(GameObject obj)
	{
		if (endOfGame)
		{
			return;
		}
		if (shuffling || restarting)
		{
			return;
		}
		// A call with a null obj is not blocked by the tutorial check.
		if (tutorijalActive && obj != null)
		{
			return;
		}
		// For example, an m_ProperSkillLevel of 5 looks up GetLevelStars(4); a result of -1 shows
		// the low-level dialog with 5 in place of #.
		if (elSingleton<Player>.Instance.m_ProperSkillLevel > 0 && elSingleton<DataBaseManager>.Instance.GetLevelStars(elSingleton<Player>.Instance.m_ProperSkillLevel - 1) == -1)
		{
			dlgBox.Show(true, LanguageManager.LowLevel.Replace("#", elSingleton<Player>.Instance.m_ProperSkillLevel.ToString()), null, null, true, false, 2);
		}
		else if (elSingleton<Player>.Instance.GetItemCount(19) <= 0u && elSingleton<Player>.Instance.m_Energy < elSingleton<Player>.Instance.m_EnergyCount)
		{
			// Reached when the player holds no item 19 and m_Energy is below m_EnergyCount; the
			// dialog shows m_ProperSkillMoney.
			dlgBox.Show(true, LanguageManager.SkillNeedBuy.Replace("#", elSingleton<Player>.Instance.m_ProperSkillMoney.ToString()), BuyProperSkill, null, true, true, 5);
		}
		else if (!elSingleton<Player>.Instance.m_CanUseProper)
		{
			dlgBox.Show(true, LanguageManager.NobuyandNoUse, null, null, true, true, 2);
		}
		else
		{
			if (elSingleton<Player>.Instance.GetItemCount(19) < 1u && elSingleton<Player>.Instance.m_Energy < elSingleton<Player>.Instance.m_EnergyCount)
			{
				return;
			}
			// Reached once the level is unlocked, the player has item 19 or full energy, and
			// m_CanUseProper is true.
			base.StartCoroutine(UseProperSkill());
		}
	}
}
