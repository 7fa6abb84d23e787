using UnityEngine;

/// <summary>
/// A booster slot "item0N" of the enter menu: a click selects or drops that booster, which is
/// paid with gold when the level starts. The check mark shows the selection.
/// </summary>
public class UiItemButton : MonoBehaviour
{
	void OnClick()
	{
		DoOnClick();
	}

	public void DoOnClick()
	{
		int idx = int.Parse(name.Remove(0, 4)) - 1;
		GameObject root = GameObject.Find("Root");
		bool select;
		if (Application.loadedLevelName == "Mapscena")
		{
			LevelSelectionScript script = root.GetComponent<LevelSelectionScript>();
			ItemTempTools tool = script.GetItemTools(idx);
			if (tool.GetProp() == PropToolsEnum.None)
				return;
			select = !tool.IsSelect();
			// 引导时道具免费
			if (select && !script.m_IsItemTeach && !elSingleton<Player>.Instance.AmpleGold(script.m_TempMoney + tool.GetMoney()))
				return;
			script.m_TempMoney += select ? tool.GetMoney() : -tool.GetMoney();
			script.SetItemToolsSelect(idx, select);
		}
		else
		{
			InGameManager script = root.GetComponent<InGameManager>();
			if (script.m_ItemTempTools[idx].GetProp() == PropToolsEnum.None)
				return;
			select = !script.m_ItemTempTools[idx].IsSelect();
			if (select && !elSingleton<Player>.Instance.AmpleGold(script.m_TempMoney + script.m_ItemTempTools[idx].GetMoney()))
				return;
			script.m_TempMoney += select ? script.m_ItemTempTools[idx].GetMoney() : -script.m_ItemTempTools[idx].GetMoney();
			script.m_ItemTempTools[idx].SetSelect(select);
		}
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		transform.Find("sprite_check01").gameObject.SetActive(select);
	}
}
