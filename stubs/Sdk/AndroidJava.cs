// Stand-in for Unity's Android Java bridge (AndroidJavaClass, AndroidJavaObject) and the game's
// Java activity behind it. "UnityExit" is answered as the activity answers it on the device: by
// sending OnAndroidExit to the game's persistent object "DataPrefeb" (UnitySendMessage). Other calls
// are only logged.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		const string GameObjectName = "DataPrefeb";

		protected string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject(" + className + ").Call " + methodName);
			if (methodName == "UnityExit")
			{
				GameObject go = GameObject.Find(GameObjectName);
				if (go)
				{
					go.SendMessage("OnAndroidExit", "");
				}
			}
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			}
			Debug.Log("AndroidJavaObject(" + className + ").GetStatic " + fieldName);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}
}
