// Stand-in for the NGUI interface kit: UISlider, a progress bar; the game only uses its transform.
using UnityEngine;

public class UISlider : MonoBehaviour
{
}
