using UnityEngine;

public class NewPlayAdsAds : MonoBehaviour{
	public static NewPlayAdsAds activeObject;
	public bool animOut = false;
	public sizeForBanners bannerSize;
	public enum sizeForBanners{
		xfullscreen = 0,
		x300x500 = 1,
		x320x50 = 2,
		x300x250 = 3,
		x320x480 = 4,
		x480x320 = 5,
		x1024x768 = 6,
		x768x1024 = 7
	}
	string countryCodes;
	string reportToUrl;
	string urlToOpen;
	public string bundleID;
	bool hasAd;
	public string appToken = "YOUR_PLAYADS_APP_TOKEN";
	bool sayOnStop;
	string os = "android";
	string osV = "2.33";
	GameObject imageHolder;
	GameObject clickedOn;
	
	 Vector3 scaleSave;
	void AnimateButton(GameObject btn, int Onoff)
	{
		if(btn.name != "inAppScreen" && btn.name != "Loptica(Clone)" && !(btn.name.Contains("Tamni lejer")) && btn.name != "Ivice za Windows"){			
			if(Onoff==1) {scaleSave = btn.transform.localScale; if(btn.name == "MakeButton" || btn.name == "KillOneButton" || btn.name == "ShuffleButton") btn.transform.localScale = scaleSave * 0.95f; else btn.transform.localScale = scaleSave * 0.8f;} 
			else btn.transform.localScale = scaleSave;
		}
	}
	
	public void PlayAd(bool tellMeOnStop){
		sayOnStop = tellMeOnStop;
		Debug.Log ("AD Call\n");
		if(!hasAd){
			Debug.Log ("AD dobavi\n");
			StartCoroutine("GetAd", true);
		}
		else{
			Debug.Log ("AD izlazi\n");
			animation["Izlazi reklama"].speed = 1;
			animation["Izlazi reklama"].normalizedTime = 0;
			animation.Play("Izlazi reklama");
			animation.PlayQueued("Reklama idle");
			animOut = true;
		}
	}

	GameObject RaycastFunct(Vector3 v)
	{
		Ray ray = GameObject.Find("Main Camera").camera.ScreenPointToRay(v + Vector3.forward * 10);
		
		if(Application.loadedLevelName == "GameScene")	
		ray = GameObject.Find("Camera").camera.ScreenPointToRay(v + Vector3.forward * 10);
		
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 500f)) 
		{
			return hit.transform.gameObject;
		}

		return null;
	}
	
	void ReportClick(){
		StartCoroutine("ReportClickCorutine");
	}
	void ReturnedCC(string cd){
		countryCodes = cd;
		StartAd();
	}
	void Start(){
		AndroidExtension.CallMethod("GetCountryCode");
		imageHolder = GameObject.Find("PlayAdsImage");
		countryCodes = "US";
		
		activeObject = this;
		os = "android";
		osV = SystemInfo.operatingSystem;
		osV = osV.Split(' ')[2];
		Invoke("StartAd", 2);
	}
	public void StartAd(){
		Debug.Log ("AD Call\n");
		StartCoroutine("GetAd", false);
	}
	void Update(){
		if(animOut){
			#if UNITY_ANDROID || UNITY_BLACKBERRY
				if(Input.GetKeyUp(KeyCode.Escape)){
					animation["Izlazi reklama"].speed = -1;
					animation["Izlazi reklama"].normalizedTime = 1;
					animation.Play("Izlazi reklama");
					animOut = false;
					hasAd = false;
					Invoke("StartAd", 0.2f);
					if(sayOnStop)
						GameObject.Find ("Root").SendMessage("CloseReklama");
				}
			#endif
			
			if(Input.GetMouseButtonDown(0)){
                clickedOn = RaycastFunct(Input.mousePosition);
                if (clickedOn != null)
                {
                    if (clickedOn.name == "Dugmici okrugli_cancel" || clickedOn.name == "PlayAdsImage")
                        AnimateButton(clickedOn, 1);
                    else
                        clickedOn = null;
                }
			}
			
			if(Input.GetMouseButtonUp(0)){

                if (clickedOn != null)
                {
                    GameObject btn = RaycastFunct(Input.mousePosition);
                    AnimateButton(clickedOn, 2);

                    if (btn == clickedOn)
                    {
                        if (btn.name.Contains("Dugmici okrugli_cancel"))
                        {
                            animOut = false;
                            animation["Izlazi reklama"].speed = -1;
                            animation["Izlazi reklama"].normalizedTime = 1;
                            animation.Play("Izlazi reklama");
                            hasAd = false;
                            Invoke("StartAd", 0.2f);
                            GameObject.Find("Root").SendMessage("CloseReklama");
                        }
                        if (btn.name.Contains("Image"))
                        {
                            animOut = false;
                            animation["Izlazi reklama"].speed = -1;
                            animation["Izlazi reklama"].normalizedTime = 1;
                            animation.Play("Izlazi reklama");
                            Application.OpenURL(urlToOpen);
                            ReportClick();
                            hasAd = false;
                            Invoke("StartAd", 0.2f);
                            GameObject.Find("Root").SendMessage("CloseReklama");
                        }
                    }
                }
			}
		}
	}
}
