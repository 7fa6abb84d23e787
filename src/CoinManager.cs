/*
 * Keeps one static coin total that is stored in PlayerPrefs under "coins". Awake loads the total,
 * or saves the starting value when no key exists, and finds the "Dobio kintu" object used for the
 * gain popup. AddCoins, AddCoinsNoServer and both SetCoins overloads change the total, refresh
 * coinsText and the popup text, save, and play the "soundCoins" audio when SoundManager.soundOn is
 * set. ReduceCoins only changes and saves the total. Every member is static, so all instances
 * share one total, and Awake must have run before any static method that touches kintaAnim.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    /// <summary>
    /// coinsText is never assigned in this class, so Awake skips its text write while it is null, and
    /// the Add and Set methods need it to be set from somewhere else first.
    /// </summary>
    private static TextMesh coinsText;
    /// <summary>
    /// Starting total, used only when PlayerPrefs has no "coins" key; Awake then saves it.
    /// </summary>
    public static int coins = 8888642;
    private static GameObject kintaAnim;
    private static TextMesh kintaAnimText;



    public static void AddCoins(int x)
    {
        coins += x;
        coinsText.text = coins.ToString();
        coinsText.animation.Play();

        kintaAnimText.text = "+" + x;
        kintaAnim.animation.Play();

        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();

		if(SoundManager.soundOn)
		{
			GameObject.Find("soundCoins").audio.Play();
		}
    }

    public static void AddCoinsNoServer(int x)
    {
        Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA" +
                     "\nAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA" +
                     "\nAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA" +
                     "\nAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
        coins += x;
        coinsText.text = coins.ToString();
        coinsText.animation.Play();

        kintaAnimText.text = "+" + x;
        kintaAnim.animation.Play();

        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();

        if (SoundManager.soundOn)
        {
            GameObject.Find("soundCoins").audio.Play();
        }
    }
	// Use this for initialization
	void Awake()
    {
        if (PlayerPrefs.HasKey("coins"))
        {
            coins = PlayerPrefs.GetInt("coins");
        }
        else
        {
            PlayerPrefs.SetInt("coins", coins);
            PlayerPrefs.Save();
        }
        if (coinsText != null)
        {
            coinsText.text = coins.ToString();
        }

        kintaAnim = GameObject.Find("Dobio kintu");
        kintaAnimText = kintaAnim.GetComponentInChildren<TextMesh>();
    }

    public static bool ReduceCoins(int x)
    {
        // Refuses a spend that would go below zero and leaves the total and the stored value
        // untouched; with coins 5 and x 8, 5 - 8 = -3, so it returns false.
        if (coins - x < 0)
        {
            return false;
        }
        coins -= x;

        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();

        return true;
    }

    public static void SetCoins(string x)
    {
        // When x does not parse, TryParse stores 0 in coins, and that 0 is then shown and saved.
        int.TryParse(x, out coins);
        coinsText.text = coins.ToString();

        coinsText.animation.Play();

        kintaAnimText.text = "+" + x;
        kintaAnim.animation.Play();

        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();

        if (SoundManager.soundOn)
        {
            GameObject.Find("soundCoins").audio.Play();
        }
    }
    /// <summary>
    /// 服务器同步金币
    /// </summary>
    /// <param name="x">同步回来总金币</param>
    /// <param name="animate">1为动画否则无动画</param>
    public static void SetCoins(int x, bool animate)
    {
        coins = x ;
        coinsText.text = coins.ToString();
        // The total, the stored value and the sound are updated whether or not animate is set;
        // only the two animations depend on it.
        if (animate)
        {
            coinsText.animation.Play();

            kintaAnimText.text = "+" + x;
            kintaAnim.animation.Play();
        }
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();

        if (SoundManager.soundOn)
        {
            GameObject.Find("soundCoins").audio.Play();
        }
    }

}
