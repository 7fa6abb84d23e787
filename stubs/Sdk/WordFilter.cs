// Stand-in for the edlx utility library's word filter (edlx.Util.WordFilter): Filter says whether
// a player name holds a banned word (true means reject), checked case-insensitively against a
// short built-in list.
namespace edlx.Util
{
	public class WordFilter
	{
		static readonly string[] BannedWords = new string[]
		{
			"admin", "fuck", "shit", "bitch",
			"管理员", "客服", "官方", "系统", "傻逼", "操你", "法轮",
		};

		public bool Filter(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			string lower = text.ToLowerInvariant();
			foreach (string word in BannedWords)
			{
				if (lower.Contains(word))
				{
					return true;
				}
			}
			return false;
		}
	}
}
