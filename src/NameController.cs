using UnityEngine;

/// <summary>
/// Makes a random player name for the name input: a family name and a given name.
/// </summary>
public class NameController
{
	public string m_Name = string.Empty;

	private string[] m_FirstName = { "李", "王", "张", "刘", "陈", "杨", "赵", "黄", "周", "吴" };
	private string[] m_LastName = { "小明", "星星", "可可", "乐乐", "天天", "甜甜", "月儿", "晨曦", "子涵", "欣怡" };

	public void OnInit()
	{
		m_Name = m_FirstName[Random.Range(0, m_FirstName.Length)] + m_LastName[Random.Range(0, m_LastName.Length)];
	}
}
