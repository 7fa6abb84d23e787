using UnityEngine;

public class Uicommon : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void ChangeMask(Texture2D name)
	{
		GetComponent<UIPanel>().clipTexture = name;
	}

	//播放动画
	void PlayAnimation(string name)
	{
		animation.Play(name);
	}

	//播放特效
	void  PlayEffect(string name)
	{
		// Find skips inactive objects; an unmatched name throws NullReferenceException here.
		GameObject.Find(name).particleSystem.Play();
	}
}
