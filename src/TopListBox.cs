/*
 * Binds one list row. Init caches four named children, SetInfo writes the entry's id, name and
 * value into the labels and leaves the Head sprite untouched, and Show toggles the row.
 */
using UnityEngine;
using FenvoBex;

public struct TopListBox
{
	private GameObject m_MainUI;
	
	private UILabel m_Num;
	private UISprite m_touxiang;
	private UILabel m_name;
	private UILabel m_Value;
	
	public void Init(GameObject obj)
	{
		// A null object leaves the references unset, and SetInfo and Show then have nothing to
		// work on.
		if(!obj)
			return;
		
		m_MainUI = obj;
		m_Num = m_MainUI.transform.Find("LabelNo").GetComponent<UILabel>();
		m_touxiang = m_MainUI.transform.Find("Head").GetComponent<UISprite>();
		m_name = m_MainUI.transform.Find("LabelName").GetComponent<UILabel>();
		m_Value = m_MainUI.transform.Find("LabelFen").GetComponent<UILabel>();
	}
	
	public void SetInfo(elTopListPlayerInfo info)
	{
		m_Num.text = info.m_id.ToString();
		m_name.text = new string(info.m_name);
		m_Value.text = info.m_value.ToString();
	}
	
	public void Show(bool show)
	{
		m_MainUI.SetActive(show);
	}
}
