/*
 * Pairs a scroll GameObject with a float, both set by Init.
 */
using UnityEngine;

public struct MapScroll
{
	public GameObject ScrollObj;
	public float ScrollBili;
	
	public void Init(GameObject obj, float bili)
	{
		ScrollObj = obj;
		ScrollBili = bili;
	}
}
