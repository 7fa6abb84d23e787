// Stand-in for the horoscope web service (apis.haoservice.com) that GameManager.Horoscope asks,
// which can't be had. It is not that service: an HttpListener on 127.0.0.1 at HOROSCOPE_PORT
// (default 7001) answers GET /lifeservice/constellation/GetAll?consName=SIGN&type=today|tomorrow
// with the JSON fields that GameManager.wwwGet reads. The numbers are computed from the sign and
// the day asked (the same sign and day always give the same answer); OFriend is one of the sign
// names of the game's language file (LanguageManager.XingzuoName), which Player compares it with.
// The game reaches it through GAME_HOST_MAP="apis.haoservice.com=127.0.0.1:PORT".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

class Program
{
	// The signs as GameManager.Horoscope names them in consName.
	static readonly string[] Signs = { "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "摩羯座", "水瓶座", "双鱼座" };
	static readonly string[] Colors = { "red", "blue", "green", "yellow", "purple", "white", "orange", "pink" };
	static string[] friendNames;

	static int Main()
	{
		// LanguageManager.RefreshTexts reads XingzuoName from entries 222, 224, … 244 of this file.
		var entries = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "language", "Language_zh.xml")).Elements().ToList();
		friendNames = Enumerable.Range(0, 12).Select(i => entries[222 + 2 * i].Value).ToArray();

		string port = Environment.GetEnvironmentVariable("HOROSCOPE_PORT") ?? "7001";
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("horoscope stand-in on 127.0.0.1:" + port);
		while (true)
		{
			HttpListenerContext c = listener.GetContext();
			string sign = c.Request.QueryString["consName"] ?? "", type = c.Request.QueryString["type"] ?? "today";
			string reply = Answer(c.Request.Url.AbsolutePath, sign, type);
			Console.WriteLine(sign + " " + type + ": " + reply);
			byte[] body = Encoding.UTF8.GetBytes(reply);
			c.Response.ContentType = "application/json; charset=utf-8";
			c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
		}
	}

	static string Answer(string path, string sign, string type)
	{
		if (path != "/lifeservice/constellation/GetAll")
			return JsonSerializer.Serialize(new { error_code = 404, reason = "unknown path", result = (object)null });
		if (Array.IndexOf(Signs, sign) < 0)
			return JsonSerializer.Serialize(new { error_code = 1, reason = "unknown consName", result = (object)null });
		if (type != "today" && type != "tomorrow")
			return JsonSerializer.Serialize(new { error_code = 2, reason = "only today and tomorrow are answered", result = (object)null });

		DateTime day = DateTime.Today.AddDays(type == "tomorrow" ? 1 : 0);
		uint h = Hash(sign + "|" + day.ToString("yyyyMMdd"));
		Func<int, int> percent = n => 20 + (int)((h >> n) % 81);    // 20..100
		int all = percent(0), love = percent(5), money = percent(10), work = percent(15), health = percent(20);
		var result = new Dictionary<string, object>
		{
			{ "name", sign },
			{ "datetime", day.ToString("yyyy-MM-dd") },
			{ "date", int.Parse(day.ToString("yyyyMMdd")) },
			{ "all", all + "%" },
			{ "color", Colors[h % Colors.Length] },
			{ "health", health + "%" },
			{ "love", love + "%" },
			{ "money", money + "%" },
			{ "number", 1 + (int)(h >> 8) % 9 },
			{ "OFriend", friendNames[(h >> 12) % 12] },
			{ "summary", "Overall " + all + "%: love " + love + "%, money " + money + "%, work " + work + "%." },
			{ "work", work + "%" },
		};
		return JsonSerializer.Serialize(new Dictionary<string, object> { { "error_code", 0 }, { "reason", "Success" }, { "result", result } },
			new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
	}

	/// <summary>FNV-1a over the UTF-8 bytes: the same text gives the same number on every run.</summary>
	static uint Hash(string s)
	{
		uint h = 2166136261;
		foreach (byte b in Encoding.UTF8.GetBytes(s)) h = (h ^ b) * 16777619;
		return h;
	}
}
