// Stand-in for the UC (9game) platform SDK: its settings and the calls the game makes. The game
// only uses it when built for the UC platform; here each call is logged.
using UnityEngine;

public static class UCConfig
{
	public const bool debugMode = false;
	public const int logLevel = 0;
	public const int orientation = 0;
	public const int loginUISwitch = 0;
	public const int cpid = 0;
	public const int gameid = 0;
	public const int serverid = 0;
	public const string servername = "";
	public const bool enablePayHistory = false;
	public const bool enableLogout = false;
}

public static class UCGameSdk
{
	public static void setLogLevel(int logLevel)
	{
		Debug.Log("UCGameSdk.setLogLevel " + logLevel);
	}

	public static void setOrientation(int orientation)
	{
		Debug.Log("UCGameSdk.setOrientation " + orientation);
	}

	public static void setLoginUISwitch(int loginUISwitch)
	{
		Debug.Log("UCGameSdk.setLoginUISwitch " + loginUISwitch);
	}

	public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
	{
		Debug.Log("UCGameSdk.initSDK cp " + cpId + " game " + gameId + " server " + serverId + " " + serverName);
	}

	public static void login(bool enableGuest, string guestAccount)
	{
		Debug.Log("UCGameSdk.login guest " + enableGuest + " " + guestAccount);
	}
}
