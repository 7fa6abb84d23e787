/*
 * Runs a five-day daily reward cycle per user, built on a shared clock. DateTimeNow sets the
 * static serverNow to local time. CheckServerTime then replaces it with a time fetched over HTTP
 * when the request succeeds, and CountSecounds adds one second per tick after that.
 * ChecklNotificationDailyRewards compares serverNow with the last claim time stored in PlayerPrefs
 * under a key suffixed with ServerManager.userID: once 86460 seconds have passed it saves a new
 * claim time and calls ShowDailyRewards, otherwise it schedules itself to run again when the wait
 * ends. ShowDailyRewards reads and advances the per-user streak level, sets up the day1 to day5
 * scene objects and plays the DailyScreen animation.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Must sit on an active GameObject, because its timers are coroutines started on this component.
/// Every per-user PlayerPrefs key here ends with ServerManager.userID, so each user ID has its own
/// claim time and its own streak level.
/// </summary>
public class NotificationManager : MonoBehaviour
{
    /// <summary>
    /// Length of one reward period in seconds: 86460 s is 24 hours plus 60 seconds. It is both the
    /// wait after a claim and the duration passed to SendNotification.
    /// </summary>
    private int durationMultiPlicator = 86460;

    private void Start()
    {
        Debug.Log(DateTime.Now.ToString());
        // Sets serverNow to local time at once and starts the server request; that request yields
        // before it finishes, so the check just below compares against local time, not server
        // time.
        DateTimeNow();

        // At startup the check runs only when this user has a stored claim time and no autoLogin
        // key exists; a user who has never claimed does not get the screen from this path.
        if (PlayerPrefs.HasKey("LastDailyRewards" + ServerManager.userID) && !PlayerPrefs.HasKey("autoLogin"))
        {
            Debug.Log("check1");
            ChecklNotificationDailyRewards();
        }
    }

    /// <summary>
    /// Delays the reward check by two seconds after a resume, giving CheckServerTime, restarted
    /// just before by OnApplicationPause, time in which it may replace serverNow with the server
    /// value.
    /// </summary>
    IEnumerator WaitToAllLoad()
    {
        yield return new WaitForSeconds(2);
        ChecklNotificationDailyRewards();
    }

    /// <summary>
    /// Decides whether a reward period has passed. The stored claim time plus durationMultiPlicator
    /// gives the unlock moment. If serverNow is past it, serverNow becomes the new claim time and
    /// the reward screen is shown; otherwise the remaining wait is handed to
    /// ReciveNotificationDailyRewards, which calls back here when it ends.
    /// </summary>
    private void ChecklNotificationDailyRewards()
    {
        DateTime lastUsedBoost;
        int valNoty = 1;
        Debug.Log("Dailyy Stuff  " + PlayerPrefs.GetString("LastDailyRewards" + ServerManager.userID));
        // The stored string was written with serverNow.ToString() and is read back here with
        // TryParse, both in the current culture. A missing, empty or unparsable value falls back
        // to DateTime.Now, which starts a full new period from the present moment instead of
        // showing the reward.
        if (!DateTime.TryParse(PlayerPrefs.GetString("LastDailyRewards" + ServerManager.userID), out lastUsedBoost))
        {
            Debug.Log("LastDailyRewards NE VALJAAAA");
            Debug.Log(PlayerPrefs.GetString("LastDailyRewards" + ServerManager.userID) + "\n VREMEEE");
            lastUsedBoost = DateTime.Now;
        }

        // Unlock moment. Example: a claim stored at 10:00:00 gives 10:01:00 on the next day,
        // because 86460 s is one day plus one minute.
        DateTime lastHour = lastUsedBoost.AddSeconds(1 * durationMultiPlicator);
        Debug.Log("check2");
        // The comparison is strictly later: when serverNow equals the unlock moment exactly, the
        // else branch runs with a remaining wait of 0 and retries one second later.
        if (NotificationManager.serverNow > lastHour)
        {
            Debug.Log("check3");
            Debug.Log("Notifikacija daily rewards!");
            // The new claim time is serverNow, not the unlock moment, so the next period counts
            // from when this check ran. A user who comes back hours late starts the next 86460 s
            // wait from that return.
            PlayerPrefs.SetString("LastDailyRewards" + ServerManager.userID, NotificationManager.serverNow.ToString());
            PlayerPrefs.Save();
            SendNotification(LanguageManager.dailyRewardText, 1 * durationMultiPlicator);

            // Passes the unlock moment, not the old claim time, so ShowDailyRewards measures its
            // streak-break day from when this reward became available.
            ShowDailyRewards(lastHour);
        }
        else
        {
            Debug.Log("check4");
            // Remaining wait in whole seconds. The cast truncates, so 3600.7 s becomes 3600, and
            // the added second below makes the retry land just past the unlock moment, after 3601
            // s.
            valNoty = (int)(lastHour - serverNow).TotalSeconds;
            // Stopping by name before starting by name keeps at most one pending retry. This works
            // only because the coroutine is also started by its string name; a coroutine started
            // from an IEnumerator is not stopped by this call.
            StopCoroutine("ReciveNotificationDailyRewards");
            StartCoroutine("ReciveNotificationDailyRewards", valNoty + 1);
        }
    }

    /// <summary>
    /// Timer for the next check. WaitForSeconds counts scaled game time, so the wait does not
    /// advance while Time.timeScale is zero. The check it calls recomputes everything from
    /// serverNow and PlayerPrefs rather than trusting this wait.
    /// </summary>
    IEnumerator ReciveNotificationDailyRewards(int secDuration)
    {
        yield return new WaitForSeconds(secDuration);
        ChecklNotificationDailyRewards();        
    }

    /// <summary>
    /// Called after each claim with the reward text and one full period in seconds. The text
    /// argument is replaced by LanguageManager.dailyRewardText, and if anything in the try block
    /// throws, the catch logs the text and the duration so the exception does not reach
    /// ChecklNotificationDailyRewards.
    /// </summary>
    public void SendNotification(string text, int secDuration)
    {
        try
        {
            int notifyID = 1112332;
            text = LanguageManager.dailyRewardText;
        }
        catch
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Saljem notifikaciju: " + text + " - za period: " + secDuration + " s");
        }
    }

    /// <summary>
    /// Set to true by ShowDailyRewards just before the daily screen animation starts; nothing in
    /// this class sets it back to false, and being static it is shared across scenes and instances.
    /// </summary>
    public static bool dailyOut;

    /// <summary>
    /// Shows the daily reward screen and advances the streak. notyfDate is the moment the current
    /// reward unlocked. Needs active scene objects day1 to day5, each with the children used below,
    /// plus soundDailyIn and DailyScreen, because GameObject.Find returns only active objects and a
    /// null result makes the following member access throw.
    /// </summary>
    public void ShowDailyRewards(DateTime notyfDate)
    {
        Debug.Log("??????????????????????????????????????  ShowDailyRewards");
        int level = 0;
        // GetInt returns 0 for a missing key as well, so a user with no saved level starts at day
        // 1 either way.
        if (PlayerPrefs.HasKey("DailyRewadsLevel" + ServerManager.userID))
        {
            level = PlayerPrefs.GetInt("DailyRewadsLevel" + ServerManager.userID);
        }

        // A level of 0 needs no reset. A level of 5 means day 5 was collected last time, so the
        // cycle restarts at day 1.
        if (level != 0)
        {
            if (level == 5)
            {
                level = 0;
            }
            else
            {
                // Streak break. With a claim at time T, notyfDate is T plus 86460 s and the limit
                // is T plus 172860 s. A check at T plus 30 hours keeps the level; a check at T
                // plus 50 hours resets it to day 1.
                if (notyfDate.AddDays(1) < serverNow)
                {
                    level = 0;
                }
            }
        }

        // All five coin icons are first set to the small scale so that only the case below
        // enlarges one; otherwise an icon enlarged on an earlier showing would stay large.
        GameObject.Find("day1").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.567f;
        GameObject.Find("day2").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.567f;
        GameObject.Find("day3").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.567f;
        GameObject.Find("day4").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.567f;
        GameObject.Find("day5").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.567f;

        // Level L from 0 to 4 makes day L+1 the collectable day: its coin is enlarged, its prompt
        // text and collectDaily object are rendered, and that collectDaily collider is on. Earlier
        // days show CollectedText and later days show dayText. Days 1 and 2 use largeText, days 3
        // and 4 mediumText, day 5 smallText. A level outside 0 to 4 matches no case, so every coin
        // stays small and text visibility is left as it was.
        switch (level)
        {
            case 0:
                // Day 1 is collectable; days 2 to 5 show only their day label.
                GameObject.Find("day1").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.8473321f;

                // Every case rewrites all labels from LanguageManager on each showing, replacing
                // the # in dayText with the day number.
                GameObject.Find("day1").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "1");
                GameObject.Find("day1").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day1").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day1").transform.FindChild("largeText").renderer.enabled = true;
                GameObject.Find("day1").transform.FindChild("collectDaily").renderer.enabled = true;
                // The collider is switched together with the renderer, so only the visible
                // collectDaily object has an enabled collider.
                GameObject.Find("day1").transform.FindChild("collectDaily").collider.enabled = true;
                GameObject.Find("day1").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "2");
                GameObject.Find("day2").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day2").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;

                GameObject.Find("day2").transform.FindChild("largeText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day2").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("dayText").renderer.enabled = true;
                GameObject.Find("day3").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "3");
                GameObject.Find("day3").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day3").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day3").transform.FindChild("mediumText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day3").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("dayText").renderer.enabled = true;
                GameObject.Find("day4").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "4");
                GameObject.Find("day4").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day4").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day4").transform.FindChild("mediumText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day4").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("dayText").renderer.enabled = true;
                GameObject.Find("day5").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "5");
                GameObject.Find("day5").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day5").transform.FindChild("smallText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;

                GameObject.Find("day5").transform.FindChild("smallText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day5").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("dayText").renderer.enabled = true;
                break;
            case 1:
                // Day 1 is shown as collected and day 2 is collectable.
                GameObject.Find("day2").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.8473321f;

                GameObject.Find("day1").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "1");
                GameObject.Find("day1").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day1").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day1").transform.FindChild("largeText").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day1").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day1").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "2");
                GameObject.Find("day2").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day2").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day2").transform.FindChild("largeText").renderer.enabled = true;
                GameObject.Find("day2").transform.FindChild("collectDaily").renderer.enabled = true;
                GameObject.Find("day2").transform.FindChild("collectDaily").collider.enabled = true;
                GameObject.Find("day2").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "3");
                GameObject.Find("day3").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day3").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day3").transform.FindChild("mediumText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day3").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("dayText").renderer.enabled = true;
                GameObject.Find("day4").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "4");
                GameObject.Find("day4").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day4").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day4").transform.FindChild("mediumText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day4").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("dayText").renderer.enabled = true;
                GameObject.Find("day5").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "5");
                GameObject.Find("day5").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day5").transform.FindChild("smallText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;

                GameObject.Find("day5").transform.FindChild("smallText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day5").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("dayText").renderer.enabled = true;
                break;
            case 2:
                // Days 1 and 2 are shown as collected and day 3 is collectable.
                GameObject.Find("day3").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.8473321f;

                GameObject.Find("day1").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "1");
                GameObject.Find("day1").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day1").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day1").transform.FindChild("largeText").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day1").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day1").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "2");
                GameObject.Find("day2").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day2").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day2").transform.FindChild("largeText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day2").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day2").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "3");
                GameObject.Find("day3").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day3").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day3").transform.FindChild("mediumText").renderer.enabled = true;
                GameObject.Find("day3").transform.FindChild("collectDaily").renderer.enabled = true;
                GameObject.Find("day3").transform.FindChild("collectDaily").collider.enabled = true;
                GameObject.Find("day3").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "4");
                GameObject.Find("day4").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day4").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day4").transform.FindChild("mediumText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day4").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("dayText").renderer.enabled = true;
                GameObject.Find("day5").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "5");
                GameObject.Find("day5").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day5").transform.FindChild("smallText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;

                GameObject.Find("day5").transform.FindChild("smallText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day5").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("dayText").renderer.enabled = true;
                break;
            case 3:
                // Days 1 to 3 are shown as collected and day 4 is collectable.
                GameObject.Find("day4").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.8473321f;

                GameObject.Find("day1").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "1");
                GameObject.Find("day1").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day1").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day1").transform.FindChild("largeText").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day1").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day1").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "2");
                GameObject.Find("day2").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day2").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day2").transform.FindChild("largeText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day2").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day2").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "3");
                GameObject.Find("day3").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day3").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day3").transform.FindChild("mediumText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day3").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day3").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "4");
                GameObject.Find("day4").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day4").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day4").transform.FindChild("mediumText").renderer.enabled = true;
                GameObject.Find("day4").transform.FindChild("collectDaily").renderer.enabled = true;
                GameObject.Find("day4").transform.FindChild("collectDaily").collider.enabled = true;
                GameObject.Find("day4").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "5");
                GameObject.Find("day5").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day5").transform.FindChild("smallText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day5").transform.FindChild("smallText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day5").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("dayText").renderer.enabled = true;
                break;
            case 4:
                // Days 1 to 4 are shown as collected and day 5 is collectable. Level 5 is saved
                // after this showing, and the check above turns it back into day 1 next time.
                GameObject.Find("day5").transform.FindChild("coinicC").transform.localScale = Vector3.one * 0.8473321f;

                GameObject.Find("day1").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "1");
                GameObject.Find("day1").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day1").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;

                GameObject.Find("day1").transform.FindChild("largeText").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day1").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day1").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day1").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "2");
                GameObject.Find("day2").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day2").transform.FindChild("largeText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day2").transform.FindChild("largeText").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day2").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day2").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day2").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "3");
                GameObject.Find("day3").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day3").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day3").transform.FindChild("mediumText").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day3").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day3").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day3").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "4");
                GameObject.Find("day4").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day4").transform.FindChild("mediumText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day4").transform.FindChild("mediumText").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("collectDaily").renderer.enabled = false;
                GameObject.Find("day4").transform.FindChild("collectDaily").collider.enabled = false;
                GameObject.Find("day4").transform.FindChild("CollectedText").renderer.enabled = true;
                GameObject.Find("day4").transform.FindChild("dayText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("dayText").GetComponent<TextMesh>().text = LanguageManager.dayText.Replace("#", "5");
                GameObject.Find("day5").transform.FindChild("CollectedText").GetComponent<TextMesh>().text = LanguageManager.collectedDailyText;
                GameObject.Find("day5").transform.FindChild("smallText").GetComponent<TextMesh>().text = LanguageManager.collectDailyText;
                
                GameObject.Find("day5").transform.FindChild("smallText").renderer.enabled = true;
                GameObject.Find("day5").transform.FindChild("collectDaily").renderer.enabled = true;
                GameObject.Find("day5").transform.FindChild("collectDaily").collider.enabled = true;
                GameObject.Find("day5").transform.FindChild("CollectedText").renderer.enabled = false;
                GameObject.Find("day5").transform.FindChild("dayText").renderer.enabled = false;
                break;
        }

        // Runs after the texts are set, for the CollectedText and the prompt text of every day,
        // visible or not. The second argument is false only when LanguageManager.chosenLanguage is
        // _jp.
        GameObject.Find("day1").transform.FindChild("CollectedText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day1").transform.FindChild("largeText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day2").transform.FindChild("CollectedText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day2").transform.FindChild("largeText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day3").transform.FindChild("CollectedText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day3").transform.FindChild("mediumText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day4").transform.FindChild("CollectedText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day4").transform.FindChild("mediumText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day5").transform.FindChild("CollectedText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));
        GameObject.Find("day5").transform.FindChild("smallText").GetComponent<TextMesh>().AdjustFontSize(true, !(LanguageManager.chosenLanguage == "_jp"));

        // The sound plays only when SoundManager.soundOn is set; the screen below is shown either
        // way.
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundDailyIn").audio.Play();
        }
        dailyOut = true;

        // Animator.Play jumps straight to the dailyIzlazi state on the DailyScreen Animator,
        // whatever state it is in.
        GameObject.Find("DailyScreen").GetComponent<Animator>().Play("dailyIzlazi");

        // The saved level is the day just shown, from 1 to 5, so the next showing starts from the
        // following day. Example: a stored 2 runs case 2, shows day 3 as collectable and stores 3.
        level++;
        PlayerPrefs.SetInt("DailyRewadsLevel" + ServerManager.userID, level);
        PlayerPrefs.Save();
    }

    public void GetDailyRewards()
    {
    }

    /// <summary>
    /// Returns the next date after serverNow that falls on the given weekday, keeping the time of
    /// day of serverNow.
    /// </summary>
    private DateTime Next(DayOfWeek dayOfWeek)
    {
        int start = (int)serverNow.DayOfWeek;
        int target = (int)dayOfWeek;
        // The same weekday counts as a week ahead, so the result is always 1 to 7 days after
        // serverNow. Example: serverNow on a Wednesday (3) with target Monday (1) gives 1 plus 7
        // minus 3, which is five days.
        if (target <= start)
            target += 7;
        return serverNow.AddDays(target - start);
    }

    /// <summary>
    /// Shared clock read by the reward check and by ShowDailyRewards. It holds DateTime.MinValue
    /// until DateTimeNow runs, then local time, then server time once CheckServerTime succeeds,
    /// advanced each tick by CountSecounds. Being static, it is shared by every
    /// NotificationManager, and each running CountSecounds adds its own second.
    /// </summary>
    public static DateTime serverNow;
    /// <summary>
    /// Raw text of the last successful server time response, stored before it is parsed.
    /// </summary>
    public static string help;

    /// <summary>
    /// Unity calls this on pause and on resume; only resume, with pauseStatus false, does anything.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            // Both clock coroutines are stopped before DateTimeNow restarts them; a second
            // CountSecounds running next to the first would add two seconds per tick. Stopping by
            // name works because both are started by name.
            StopCoroutine("CountSecounds");
            StopCoroutine("CheckServerTime");
            DateTimeNow();
            // Unlike Start, the resume path does not test the autoLogin key.
            if (PlayerPrefs.HasKey("LastDailyRewards" + ServerManager.userID))
            {
                // Started from an IEnumerator, so no StopCoroutine by name cancels it. The check
                // stops a pending ReciveNotificationDailyRewards only in the branch where it
                // reschedules one.
                StartCoroutine(WaitToAllLoad());
            }
        }
    }

    /// <summary>
    /// Gives serverNow a usable value immediately, before the server answers. Then it starts the
    /// server sync, which ends by starting CountSecounds.
    /// </summary>
    void DateTimeNow()
    {
        serverNow = DateTime.Now;
        StartCoroutine("CheckServerTime");
    }

    IEnumerator CheckServerTime()
    {
        bool CEKAJTE_ZBOZ = true;
        if (CEKAJTE_ZBOZ == false)
        {
            serverNow = DateTime.Now;
        }
        else
        {
            var url = "http://games.example/SweetMania/webPLayer/timeNow.php";
            // WWW sends the request; yielding on it suspends this coroutine until the download
            // finishes or fails.
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.text + "\n Vreme");
                help = www.text;

                // Parsed with the invariant culture, so the result does not depend on the device
                // locale. If the text does not parse, Parse throws, the coroutine ends before
                // CountSecounds starts, and serverNow keeps the local time set by DateTimeNow.
                serverNow = DateTime.Parse(www.text, CultureInfo.InvariantCulture);
            } 
            else
            {
                // On a failed request the local device time is used, and counting continues from
                // it.
                serverNow = DateTime.Now;
            }
        }
        // The counter starts only after serverNow has its final value for this sync, so it never
        // advances a value that is about to be replaced.
        StartCoroutine("CountSecounds");
    }

    /// <summary>
    /// Advances serverNow by one second per tick for as long as this component runs coroutines.
    /// Each WaitForSeconds(1) lasts at least one second of scaled time and ends on a frame, so a
    /// tick can take slightly longer than a real second. OnApplicationPause stops this loop and
    /// resyncs on each resume.
    /// </summary>
    IEnumerator CountSecounds()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            serverNow = serverNow.AddSeconds(1);
        }
    }


}
