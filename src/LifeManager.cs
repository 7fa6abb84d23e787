/*
 * Keeps the player's life count (GetTili on Player) between 0 and 999 and adds one life per
 * trajanjeZivota period while it is below five, showing the count and an mm:ss timer in two
 * TextMesh children. Losing a life pushes a stored full-lives time one period later and gaining
 * one pulls it earlier. LifeCountDown compares that time and a saved pause timestamp with an
 * internal clock to make up for time spent away. Update restarts LifeCountDown whenever it is not
 * running and lives are below lifeMax, and each text change is also passed to the Root object's
 * script in the map or game scene.
 */
using System;
using System.Globalization;
using System.Text;

using UnityEngine;
using System.Collections;

public class LifeManager : MonoBehaviour {

	private static int trajanjeZivota = 1800;//trajnaje zivota u sekundama
	public static int lifePrice = 50; //cena zivota
	/// <summary>
	/// Seconds left before the next life. It is static, so every LifeCountDown run shares it, and
	/// OnApplicationPause saves it under "count".
	/// </summary>
	public static float startCount = trajanjeZivota;
	public const int lifeMax = 5;//maksimalan broj zivota
	public const int lifeLimit = 999; //limit broja zivota
	private bool startFirst;
	/// <summary>
	/// Update starts a new countdown whenever this is false and lives are below lifeMax, so the
	/// paths that stop the countdown clear it to let it restart.
	/// </summary>
	public bool running = false;
	/// <summary>
	/// Internal clock used for every refill and pause comparison. DateTimeNow seeds it from the
	/// device time and CountSecounds then adds one second per WaitForSeconds(1).
	/// </summary>
	private DateTime serverNow;

	
	private TextMesh vremeText;//text koji prikazuje vreme do popunjavanja zivota
	private TextMesh zivotiText;//text koji prikazuje trenutan broj zivota
	
	void Awake()
	{
		// Starts the clock before anything reads it, since ReduceLife below may use serverNow.
		DateTimeNow();
		DontDestroyOnLoad(gameObject);
		this.name = "LifeManager";
		
		zivotiText = transform.FindChild("lifes").GetComponent<TextMesh>();
		vremeText = transform.FindChild("lifeTimer").GetComponent<TextMesh>();

		uint tili = 999;
		// The stored count is read from the key "PropTools11"; when no value is found the player
		// starts with 5 lives.
		if (!elGameConfig.Get("PropTools" + 11, ref tili))
			elSingleton<Player>.Instance.SetTili(5);
		else elSingleton<Player>.Instance.SetTili(tili);
		
		zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();

		// A "TakeLife" flag is consumed once: it is deleted first so a later Awake does not charge
		// the life again, then ReduceLife spends one.
		if(PlayerPrefs.HasKey("TakeLife"))
		{
			PlayerPrefs.DeleteKey("TakeLife");
			PlayerPrefs.Save();
			ReduceLife();
		}
		
		// With all lives present, both the full-lives time ("year") and the pause time ("yearM")
		// are dropped. Removing the year keys is enough, because the readers treat a year of 0,
		// the GetInt default, as no saved time.
		if(elSingleton<Player>.Instance.GetTili() < 5)
		{
			StartCoroutine("LifeCountDown");
		}
		else
		{
			PlayerPrefs.DeleteKey("yearM");
			PlayerPrefs.DeleteKey("year");
			PlayerPrefs.Save();
			vremeText.text = LanguageManager.fullHpText;
			
			// Mapscena gets the timer text through LevelSelectionScript and GameScene through
			// InGameManager on the object named Root. The same two-branch push repeats after every
			// text change below.
			if(Application.loadedLevelName == "Mapscena")
			{
				LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
				skripta.UpdateTiliTime(LanguageManager.fullHpText);
			}
			else if (Application.loadedLevelName == "GameScene")
			{
				InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
				if(skripta)
					skripta.UpdateTiliTime(LanguageManager.fullHpText);
			}
		}
		
		zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();
		
		// startFirst stays false for half a second, so OnApplicationPause ignores pause events
		// during startup.
		Invoke("StartFirstFunk", 0.5f);
	}
	
	private void DateTimeNow()
	{
		serverNow = System.DateTime.Now;
		// Callers that restart the clock must stop the old CountSecounds first, as the resume path
		// does; two running copies would advance serverNow two seconds per second.
		StartCoroutine("CountSecounds");
	}
	
	IEnumerator CheckServerTime()
	{
		WWW www = new WWW("http://www.timeapi.org/utc/now");
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
			serverNow = System.DateTime.Now;
		else serverNow = System.DateTime.Parse(www.text, System.Globalization.CultureInfo.InvariantCulture);
		StartCoroutine("CountSecounds");
	}
	
	IEnumerator CountSecounds()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);
			serverNow = serverNow.AddSeconds(1);
		}
	}
	
	void OnApplicationPause(bool status)
	{
		if(startFirst)
		{
			// On pause, the clock time and the seconds left in the current period are saved under
			// the "...M" keys and "count" for LifeCountDown to replay on resume.
			if(status)//app paused
			{
				PlayerPrefs.SetInt("dayM", serverNow.Day);
				PlayerPrefs.SetInt("yearM", serverNow.Year);
				PlayerPrefs.SetInt("hoursM", serverNow.Hour);
				PlayerPrefs.SetInt("minutesM", serverNow.Minute);
				PlayerPrefs.SetInt("monthM", serverNow.Month);
				PlayerPrefs.SetInt("secondsM", serverNow.Second);
				PlayerPrefs.SetFloat("count", startCount);
				PlayerPrefs.Save();
			}
			else//resume
			{
				// On resume the clock is reseeded from the device time. The countdown is restarted
				// so that it rereads the saved times and applies the time away.
				StopCoroutine("CountSecounds");
				DateTimeNow();
				running = false;
				StopCoroutine("LifeCountDown");

				if(elSingleton<Player>.Instance.GetTili() < 5)
				{
					if(elSingleton<Player>.Instance.GetTili() < LifeManager.lifeMax)
					{
						StartCoroutine("LifeCountDown");
					}
					else
					{
						PlayerPrefs.DeleteKey("yearM");
						PlayerPrefs.DeleteKey("year");
						PlayerPrefs.Save();
						vremeText.text = LanguageManager.fullHpText;
					}
				}
				else
				{
					PlayerPrefs.DeleteKey("yearM");
					PlayerPrefs.DeleteKey("year");
					PlayerPrefs.Save();
					vremeText.text = LanguageManager.fullHpText;
				}
				
				if(elSingleton<Player>.Instance.GetTili() >= 5)
				{
					PlayerPrefs.DeleteKey("yearM");
					PlayerPrefs.DeleteKey("year");
					PlayerPrefs.Save();
				}
				
				zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();
			}
		}
	}
	
	IEnumerator LifeCountDown()
	{
		// Each run starts from a full period and then corrects startCount from the saved times.
		LifeManager.startCount = LifeManager.trajanjeZivota;
		running = true;
		
		vremeText.text = string.Empty;
		
		int dan = PlayerPrefs.GetInt("day");
		int mesec = PlayerPrefs.GetInt("month");
		int godina = PlayerPrefs.GetInt("year");
		int sat = PlayerPrefs.GetInt("hours");
		int minut = PlayerPrefs.GetInt("minutes");
		int sekunde = PlayerPrefs.GetInt("seconds");

		// The "day" to "seconds" keys hold the time at which all lives are back, and ReduceLife
		// and AddLife move it. A year of 0 means nothing is saved, and the timer simply starts at
		// a full period.
		if(godina != 0)
		{
			DateTime diff = new DateTime(godina, mesec, dan, sat, minut, sekunde);
			DateTime current = serverNow;
			float razlika = (float)diff.Subtract(current).TotalSeconds;
			
			if(razlika <= 0)//ako je razlika negativna poklopilo se vreme
			{
				// Once that time has passed, the count is set straight to 5 instead of adding each
				// missed period.
				elSingleton<Player>.Instance.SetTili(5);
				zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();
				razlika = -razlika;

				vremeText.text = LanguageManager.fullHpText;
				
				if(Application.loadedLevelName == "Mapscena")
				{
					LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
					skripta.UpdateTiliTime(vremeText.text);
				}
				else if (Application.loadedLevelName == "GameScene")
				{
					InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
					if(skripta)
						skripta.UpdateTiliTime(vremeText.text);
				}
				
				running = false;
				PlayerPrefs.DeleteKey("yearM");
				PlayerPrefs.DeleteKey("year");
				PlayerPrefs.Save();
				StopCoroutine("LifeCountDown");
			}
			else
			{
				// The "...M" keys hold the time of the last pause. If the saved countdown ran out
				// meanwhile, that gives one life plus one per whole period after it. Example:
				// count 600, away 2500 gives 1 + 1 = 2 lives and a new count of 1800 - (1900 %
				// 1800) = 1700.
				dan = PlayerPrefs.GetInt("dayM");
				mesec = PlayerPrefs.GetInt("monthM");
				godina = PlayerPrefs.GetInt("yearM");
				sat = PlayerPrefs.GetInt("hoursM");
				minut = PlayerPrefs.GetInt("minutesM");
				sekunde = PlayerPrefs.GetInt("secondsM");
				Debug.Log(godina + ",," + mesec + ",," + dan + "," + sat+ ",," + minut);
				
				// No pause record means no time away to apply, so razlika becomes 0 and startCount
				// keeps the full period set above.
				if (godina == 0)
				{
					razlika = 0;
				}
				else
				{
					Debug.Log(godina + ",," + mesec + ",," + dan + "," + sat+ ",," + minut);

					diff = new DateTime(godina, mesec, dan, sat, minut, sekunde);
					razlika = (float)current.Subtract(diff).TotalSeconds;
					
					int dodaj = (int)(razlika / LifeManager.trajanjeZivota);
					LifeManager.startCount = PlayerPrefs.GetFloat("count");
					// When the saved count did not run out while away, no life is added and the
					// time away shortens the period further down. For example, count 600 and 200
					// seconds away leave dodaj 0 and startCount 600 - 200 = 400.
					if(PlayerPrefs.GetFloat("count") < razlika)
					{
						dodaj = 1 + (int)((razlika - LifeManager.startCount) / LifeManager.trajanjeZivota);
						LifeManager.startCount = LifeManager.trajanjeZivota - ((razlika - LifeManager.startCount) % LifeManager.trajanjeZivota);
						razlika = 0;
					}
					
					elSingleton<Player>.Instance.SetTili(elSingleton<Player>.Instance.GetTili() + (uint)dodaj);
					if(elSingleton<Player>.Instance.GetTili() > 999)
					{
						elSingleton<Player>.Instance.SetTili(999);
					}
					zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();
					razlika = razlika % LifeManager.trajanjeZivota;
				}
				
				// Only the pause time is removed, so the same time away is not applied twice; the
				// full-lives time stays.
				PlayerPrefs.DeleteKey("yearM");
				PlayerPrefs.Save();
			}
			
			if(elSingleton<Player>.Instance.GetTili() > 999)
			{
				elSingleton<Player>.Instance.SetTili(999);
			}
			zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();
			
			// Reaching five lives through either branch ends the run with the full text; otherwise
			// the leftover time away is taken off the current period.
			if(elSingleton<Player>.Instance.GetTili() >= 5)
			{
				PlayerPrefs.DeleteKey("yearM");
				PlayerPrefs.DeleteKey("year");
				PlayerPrefs.Save();
				vremeText.text = LanguageManager.fullHpText;
				
				if(Application.loadedLevelName == "Mapscena")
				{
					LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
					skripta.UpdateTiliTime(vremeText.text);
				}
				else if (Application.loadedLevelName == "GameScene")
				{
					InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
					if(skripta)
						skripta.UpdateTiliTime(vremeText.text);
				}
				
				running = false;
				StopCoroutine("LifeCountDown");
			}
			else
			{
				LifeManager.startCount -= razlika % LifeManager.trajanjeZivota;
			}
		}
		
		yield return null;

		StringBuilder sb = new StringBuilder();

		// Formats startCount as two-digit minutes and seconds, so 400 gives 06:40 and 1800 gives
		// 30:00.
		int minutes = (int)(LifeManager.startCount) / 60;
		int seconds = (int)(LifeManager.startCount) % 60;
		
		if(minutes >= 10)
		{
			sb.Append(minutes);
		}
		else
		{
			sb.Append("0").Append(minutes);
		}
		
		if(seconds < 10)
		{
			sb.Append(":").Append("0").Append(seconds);
		}
		else
		{
			sb.Append(":").Append(seconds);
		}
		vremeText.text = sb.ToString();

		if(Application.loadedLevelName == "Mapscena")
		{
			LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
			skripta.UpdateTiliTime(vremeText.text);
		}
		else if (Application.loadedLevelName == "GameScene")
		{
			InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
			if(skripta)
				skripta.UpdateTiliTime(vremeText.text);
		}

		while(true)
		{
			yield return new WaitForSeconds(1);
			LifeManager.startCount--;
			// A life is added on the tick after the display reads 00:00, because startCount must
			// drop below 0; starting from 1800, one period spans 1801 ticks.
			if(LifeManager.startCount < 0)
			{
				elSingleton<Player>.Instance.SetTili(elSingleton<Player>.Instance.GetTili() + 1);
				if(elSingleton<Player>.Instance.GetTili() > 999)
				{
					elSingleton<Player>.Instance.SetTili(999);
				}
				zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();
				
				// Reaching five ends the coroutine with yield break; after the next life loss,
				// Update starts a fresh run.
				if(elSingleton<Player>.Instance.GetTili() >= 5)
				{
					LifeManager.startCount = LifeManager.trajanjeZivota;
					PlayerPrefs.DeleteKey("yearM");
					PlayerPrefs.DeleteKey("year");
					PlayerPrefs.Save();
					vremeText.text = LanguageManager.fullHpText;

					if(Application.loadedLevelName == "Mapscena")
					{
						LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
						skripta.UpdateTiliTime(vremeText.text);
					}
					else if (Application.loadedLevelName == "GameScene")
					{
						InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
						if(skripta)
							skripta.UpdateTiliTime(vremeText.text);
					}
					running = false;
					yield break;
				}
				else
				{
					LifeManager.startCount = LifeManager.trajanjeZivota;
					minutes = (int)(LifeManager.startCount) / 60;
					seconds = (int)(LifeManager.startCount) % 60;
					sb = new StringBuilder();
					if(minutes < 10)
					{
						sb.Append("0").Append(minutes);
					}
					else
					{
						sb.Append(minutes);
					}
					
					if(seconds < 10)
					{
						sb.Append(":").Append("0").Append(seconds);
					}
					else
					{
						sb.Append(":").Append(seconds);
					}
					vremeText.text = sb.ToString();
					if(Application.loadedLevelName == "Mapscena")
					{
						LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
						skripta.UpdateTiliTime(vremeText.text);
					}
					else if (Application.loadedLevelName == "GameScene")
					{
						InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
						if(skripta)
							skripta.UpdateTiliTime(vremeText.text);
					}
				}
			}
			else
			{
				minutes = (int)(LifeManager.startCount) / 60;
				seconds = (int)(LifeManager.startCount) % 60;
				
				sb = new StringBuilder();
				if(minutes >= 10)
				{
					sb.Append(minutes);
				}
				else
				{
					sb.Append("0").Append(minutes);
				}
				
				if(seconds < 10)
				{
					sb.Append(":").Append("0").Append(seconds);
				}
				else
				{
					sb.Append(":").Append(seconds);
				}
				vremeText.text = sb.ToString();

				if(Application.loadedLevelName == "Mapscena")
				{
					LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
					skripta.UpdateTiliTime(vremeText.text);
				}
				else if (Application.loadedLevelName == "GameScene")
				{
					InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
					if(skripta)
						skripta.UpdateTiliTime(vremeText.text);
				}
			}
		}
	}
	
	/// <summary>
	/// Spends one life without going below 0: a count of 0 or 1 becomes 0, so the subtraction only
	/// runs on 2 or more. It then moves the saved full-lives time one period later, so 12:00:00
	/// becomes 12:30:00, or sets it to now plus one period if none is saved. The countdown is not
	/// started here; Update starts it on a later frame if none is running.
	/// </summary>
	public void ReduceLife()
	{
		if(elSingleton<Player>.Instance.GetTili() > 999)
		{
			elSingleton<Player>.Instance.SetTili(999);
		}
		
		if(elSingleton<Player>.Instance.GetTili() <= 1)
		{
			elSingleton<Player>.Instance.SetTili(0);
		}
		else
		{
			elSingleton<Player>.Instance.SetTili(elSingleton<Player>.Instance.GetTili() - 1);
		}
		zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();

		DateTime diff;
		int dan = PlayerPrefs.GetInt("day");
		int mesec = PlayerPrefs.GetInt("month");
		int godina = PlayerPrefs.GetInt("year");
		int sat = PlayerPrefs.GetInt("hours");
		int minut = PlayerPrefs.GetInt("minutes");
		int sekunde = PlayerPrefs.GetInt("seconds");

		if(godina != 0)
		{
			diff = new DateTime(godina, mesec, dan, sat, minut, sekunde);
			diff = diff.AddSeconds(LifeManager.trajanjeZivota);
		}
		else
		{
			diff = serverNow.AddSeconds(LifeManager.trajanjeZivota);
		}
		
		PlayerPrefs.SetInt("day", diff.Day);
		PlayerPrefs.SetInt("year", diff.Year);
		PlayerPrefs.SetInt("hours", diff.Hour);
		PlayerPrefs.SetInt("minutes", diff.Minute);
		PlayerPrefs.SetInt("month", diff.Month);
		PlayerPrefs.SetInt("seconds", diff.Second);
		PlayerPrefs.Save();
		
		SendNotification(LanguageManager.fullLifeNotText, (int)diff.Subtract(serverNow).TotalSeconds);
	}

	
	/// <summary>
	/// Grants one life, capped at 999, and refreshes the count text and the Root script's life
	/// display. At five or more it stops the countdown and clears the saved times. Below five it
	/// moves the saved full-lives time one period earlier, the reverse of ReduceLife, so a later
	/// LifeCountDown run sees one fewer period to wait.
	/// </summary>
	public void AddLife()
	{
		elSingleton<Player>.Instance.SetTili(elSingleton<Player>.Instance.GetTili() + 1);
		if(elSingleton<Player>.Instance.GetTili() > 999)
		{
			elSingleton<Player>.Instance.SetTili(999);
		}
		
		//ako ima 5 zivota onda zaustavi skriptu
		if(elSingleton<Player>.Instance.GetTili() >= 5)
		{
			running = false;
			StopCoroutine("LifeCountDown");
			//vreme za nove zivote iz 5
			vremeText.text = LanguageManager.fullHpText;
			
			if(Application.loadedLevelName == "Mapscena")
			{
				LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
				skripta.UpdateTiliTime(vremeText.text);
			}
			else if (Application.loadedLevelName == "GameScene")
			{
				InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
				if(skripta)
					skripta.UpdateTiliTime(vremeText.text);
			}
			
			PlayerPrefs.DeleteKey("yearM");
			PlayerPrefs.DeleteKey("year");
			
			PlayerPrefs.Save();
		}
		
		zivotiText.text = elSingleton<Player>.Instance.GetTili().ToString();
		
		if(Application.loadedLevelName == "Mapscena")
		{
			LevelSelectionScript skripta = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
			skripta.UpdateTili();
		}
		else if (Application.loadedLevelName == "GameScene")
		{
			InGameManager skripta = GameObject.Find("Root").GetComponent<InGameManager>();
			if(skripta)
				skripta.UpdateTili();
		}
		
		if(elSingleton<Player>.Instance.GetTili() < 5)
		{
			//treba mu datum u sekundama to za notifikacije
			DateTime diff;
			int dan = PlayerPrefs.GetInt("day");
			int mesec = PlayerPrefs.GetInt("month");
			int godina = PlayerPrefs.GetInt("year");
			int sat = PlayerPrefs.GetInt("hours");
			int minut = PlayerPrefs.GetInt("minutes");
			int sekunde = PlayerPrefs.GetInt("seconds");

			if(godina != 0)
			{
				diff = new DateTime(godina, mesec, dan, sat, minut, sekunde);
				diff = diff.AddSeconds(-LifeManager.trajanjeZivota);
			}
			else
			{
				diff = serverNow.AddSeconds(-LifeManager.trajanjeZivota);
			}
			
			PlayerPrefs.SetInt("day", diff.Day);
			PlayerPrefs.SetInt("year", diff.Year);
			PlayerPrefs.SetInt("hours", diff.Hour);
			PlayerPrefs.SetInt("minutes", diff.Minute);
			PlayerPrefs.SetInt("month", diff.Month);
			PlayerPrefs.SetInt("seconds", diff.Second);
			PlayerPrefs.Save();
			
			SendNotification(LanguageManager.fullLifeNotText, (int)diff.Subtract(serverNow).TotalSeconds);
		}
	}
	
	void SendNotification(string text, int secDuration)
	{
		try 
		{
		    int notificationId = 1112336;
			text = LanguageManager.fullLifeNotText;
		}
		catch
		{
		}
	}
	
	void StartFirstFunk()
	{
		startFirst = true;
	}
	
	/// <summary>
	/// Polls every frame so the countdown restarts on its own after a life is spent. The running
	/// flag keeps Update from starting a second run while one is marked active.
	/// </summary>
	void Update()
	{
		if(!running)
		{
			if(elSingleton<Player>.Instance.GetTili() < LifeManager.lifeMax)
			{
				running = true;
				StartCoroutine("LifeCountDown");
			}
		}
	}
}
