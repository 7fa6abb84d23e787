// Stand-in for the NGUI interface kit: UIAtlas, the sprite sheet a UISprite draws from (art is
// blank here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
