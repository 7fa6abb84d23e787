using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row pool for a grid: revived cells live under the grid, dead ones wait hidden under the father
/// object so the grid does not lay them out.
/// </summary>
public class ObjGrave
{
	private GameObject m_Prefab;
	private GameObject m_Grid;
	private GameObject m_Father;
	private List<GameObject> m_Live = new List<GameObject>();
	private List<GameObject> m_Grave = new List<GameObject>();

	public ObjGrave(GameObject prefab, GameObject grid, GameObject father)
	{
		m_Prefab = prefab;
		m_Grid = grid;
		m_Father = father;
	}

	// 取一个格子：先复用墓地里的，没有再新建
	public GameObject CellReviveFromGrave()
	{
		GameObject cell;
		if (m_Grave.Count > 0)
		{
			cell = m_Grave[m_Grave.Count - 1];
			m_Grave.RemoveAt(m_Grave.Count - 1);
		}
		else
		{
			cell = Object.Instantiate(m_Prefab) as GameObject;
			cell.name = m_Prefab.name;
		}
		cell.transform.parent = m_Grid.transform;
		cell.transform.localScale = Vector3.one;
		cell.SetActive(true);
		m_Live.Add(cell);
		return cell;
	}

	// 所有格子回到墓地
	public void ResetCell()
	{
		for (int i = 0; i < m_Live.Count; i++)
		{
			if (m_Live[i])
			{
				m_Live[i].SetActive(false);
				m_Live[i].transform.parent = m_Father.transform;
				m_Grave.Add(m_Live[i]);
			}
		}
		m_Live.Clear();
	}

	// 删除所有格子
	public void ClearCell()
	{
		for (int i = 0; i < m_Live.Count; i++)
		{
			Object.Destroy(m_Live[i]);
		}
		for (int i = 0; i < m_Grave.Count; i++)
		{
			Object.Destroy(m_Grave[i]);
		}
		m_Live.Clear();
		m_Grave.Clear();
	}
}
