// Stand-in for NGUI's UIButtonMessage: how a scene wires a button's click to a method by name
// (the host sets these up where the first commit's handlers have no hookup in code).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    public override string ScreenText { get { return "[button " + functionName + "]"; } }

    void OnClick()
    {
        (target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
