// Stand-in for the NGUI interface kit: UILabel, a text widget that keeps its text and colours;
// the text screen prints its text.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public Color effectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public override string ScreenText
	{
		get { return IsShown ? mText : null; }
	}
}
