/*
 * Pairs a UI object with an in-app product; Init must receive a live object before Show toggles
 * it.
 */
using UnityEngine;

struct ButtonMoney
{
	public GameObject		m_MainUI;
	public InAppProduct		m_data;

	public void Init(GameObject obj)
	{
		if (!obj)
		{
			return;
		}
		
		m_MainUI = obj;
	}

	public void SetData(InAppProduct data)
	{
		m_data = data;
	}

	public void Show(bool show)
	{
		m_MainUI.SetActive(show);
	}
}
