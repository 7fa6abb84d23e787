// Stand-in for the NGUI interface kit: UISprite, an atlas sprite widget that keeps its sprite
// name; the text screen prints the sprite name.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	public override string ScreenText
	{
		get { return IsShown && !string.IsNullOrEmpty(spriteName) ? spriteName : null; }
	}
}
