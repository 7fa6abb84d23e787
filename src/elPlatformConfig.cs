using System;

/// <summary>
/// Build settings. The game server's address comes from the environment variables
/// GAME_SERVER_HOST (default 127.0.0.1) and GAME_SERVER_PORT (default 7000), the port that the
/// stand-in server in stubs/GameServer listens on. This build is not the UC one, so login goes
/// through the game's own server.
/// </summary>
public static class elPlatformConfig
{
	public enum ePlatformType
	{
		PT_ANDROID = 1,
		PT_ANDROID_UC = 2,
	}

	public static readonly ePlatformType PLATFORM_TYPE = ePlatformType.PT_ANDROID;

	public static readonly string _serverIP = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";

	public static readonly int _serverPort = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int port) ? port : 7000;

	/// <summary>
	/// Protocol version, sent in the hello packet.
	/// </summary>
	public static readonly uint _version = 1;

	/// <summary>
	/// Version text shown on the start screen and reported to analytics.
	/// </summary>
	public static readonly string Version = "1.0.0";

	/// <summary>
	/// Account sent by a player who has none yet; the server answers the login with a new one.
	/// </summary>
	public static readonly string DEF_USER_NAME = "guest";
}
