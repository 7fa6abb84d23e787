// Stand-in for the NGUI interface kit: UITexture, a widget drawing a whole texture (art is blank
// here, so only the widget's colour and size are kept).
public class UITexture : UIWidget
{
}
