/*
 * Holds login and profile values in static fields shared by the whole program, with "-1" marking
 * unset strings.
 */
using UnityEngine;

public class ServerManager : MonoBehaviour
{

	public delegate void OnFinishedExpired(bool status, bool first);

	public static ServerManager activeObject;

	public static bool busy;

	public static int cnt;

	private int coinsToAdd;

	public static bool connected;

	public bool loginInPRogress;

	public static string rez;

	public static bool serverReady;

	private bool slowConnection;

	private bool stopYield;

	public static bool syncInProgres;

	private int testCoins;

	private bool uploadFromLocal;

	public static Texture2D userPic;

	private WWW wwwAsyncTest;

	public static string birthDay = "0000-00-00";

	public static string country = "-1";

	public static string firstName = "-1";

	public static string lastName = "-1";

	public static string userID = "-1";

	public static string username = "-1";

	/// <summary>
	/// Does nothing while userID is empty or "-1". Otherwise adds value to the pending total saved
	/// under "coinsToAdd" and starts AddCoinsCoroutine by name with the sum; e.g. 30 saved plus 20
	/// passes 50.
	/// </summary>
	public void AddCoins(int value)
	{
		if (userID != string.Empty && userID != "-1")
		{
			coinsToAdd = PlayerPrefs.GetInt("coinsToAdd");
			StartCoroutine("AddCoinsCoroutine", coinsToAdd + value);
		}
	}
}
