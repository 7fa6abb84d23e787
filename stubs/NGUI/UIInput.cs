// Stand-in for the NGUI interface kit: UIInput, a text entry field that keeps the typed value;
// the text screen prints the value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}

	public override string ScreenText
	{
		get { return enabled ? mValue : null; }
	}
}
