// Stand-in for the ad template's Android plug-in (AndroidExtension): a call into Java, logged
// here; nothing answers it.
using UnityEngine;

public static class AndroidExtension
{
	public static void CallMethod(string methodName)
	{
		Debug.Log("AndroidExtension.CallMethod " + methodName);
	}
}
