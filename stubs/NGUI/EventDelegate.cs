// Stand-in for the NGUI interface kit: EventDelegate, a call of a named method on a script, as
// tweens hold in their onFinished lists.
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	// Calls the method (public or not, without arguments) when the target still exists.
	public void Execute()
	{
		if (!mTarget || string.IsNullOrEmpty(mMethodName))
		{
			return;
		}
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method == null)
		{
			Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
			return;
		}
		method.Invoke(mTarget, null);
	}
}
