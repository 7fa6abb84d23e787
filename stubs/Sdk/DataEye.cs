// Stand-in for the DataEye analytics SDK (DCAgent, DCAccount, DCCoin, DCItem, DCLevels): each
// report is written to the log.
using UnityEngine;

public class DCAgent
{
	static DCAgent instance = new DCAgent();

	public static DCAgent getInstance()
	{
		return instance;
	}

	public static void setVersion(string version)
	{
		Debug.Log("DCAgent.setVersion " + version);
	}

	public void initWithAppIdAndChannelId(string appId, string channelId)
	{
		Debug.Log("DCAgent.initWithAppIdAndChannelId " + appId + " " + channelId);
	}
}

public static class DCAccount
{
	public static void addTag(string tag, string subTag)
	{
		Debug.Log("DCAccount.addTag " + tag + " " + subTag);
	}

	public static void removeTag(string tag, string subTag)
	{
		Debug.Log("DCAccount.removeTag " + tag + " " + subTag);
	}
}

public static class DCCoin
{
	public static void lost(string reason, string coinType, long lost, long left)
	{
		Debug.Log("DCCoin.lost " + reason + " type " + coinType + " lost " + lost + " left " + left);
	}

	public static void setCoinNum(long total, string coinType)
	{
		Debug.Log("DCCoin.setCoinNum " + total + " type " + coinType);
	}
}

public static class DCItem
{
	public static void buy(string itemId, string itemType, int itemCount, long virtualCurrency, string currencyType, string consumePoint)
	{
		Debug.Log("DCItem.buy " + itemId + " type " + itemType + " x" + itemCount + " for " + virtualCurrency + " " + currencyType + " at " + consumePoint);
	}

	public static void get(string itemId, string itemType, int itemCount, string reason)
	{
		Debug.Log("DCItem.get " + itemId + " type " + itemType + " x" + itemCount + " from " + reason);
	}

	public static void consume(string itemId, string itemType, int itemCount, string reason)
	{
		Debug.Log("DCItem.consume " + itemId + " type " + itemType + " x" + itemCount + " at " + reason);
	}
}

public static class DCLevels
{
	public static void begin(string levelId)
	{
		Debug.Log("DCLevels.begin " + levelId);
	}

	public static void complete(string levelId)
	{
		Debug.Log("DCLevels.complete " + levelId);
	}

	public static void fail(string levelId, string failPoint)
	{
		Debug.Log("DCLevels.fail " + levelId + " " + failPoint);
	}
}
