using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ad Controller class is attached to the ADController prefab
/// This prefab will have functions for the ad buttons and their related rewards
/// </summary>
public class AdController : MonoBehaviour {
	public static AdController instance;

	public bool debugMode;
	public Transform showAdButton_startWindow, 
					showAdButton_retryWindow;
	public string unityAdID="YOUR_UNITY_ADS_GAME_ID";
	[Range(15,120)]
	public float adCooldown=15f;
	float lastAdTime;

	bool startScreenAD=true,
		retryScreenAD;	
	/// <summary>
	/// Both ad buttons start hidden; Update shows one only when an ad is ready and the cooldown has
	/// passed.
	/// </summary>
	void Awake(){
		instance=this;
		NGUITools.SetActive(showAdButton_startWindow.gameObject,false);
		NGUITools.SetActive(showAdButton_retryWindow.gameObject,false);
	}

	public void Init () {
		if (Advertisement.isSupported) { 
		if (!Advertisement.isInitialized){
			Debug.Log("Initializing ads...");
			Advertisement.allowPrecache = true;
			Advertisement.Initialize (unityAdID, debugMode); 
		}
		}else {
			Debug.Log("Platform not supported");
		}
	}
	void Start(){

	}
	
	// Update is called once per frame
	void Update () {
		AdButtonToggler(showAdButton_startWindow, startScreenAD);
		AdButtonToggler(showAdButton_retryWindow, retryScreenAD);
	}
	/// <summary>
	/// Shows the button only when an ad can be shown and the flag asks for it; otherwise it is
	/// hidden. activeSelf is checked so SetActive is not called every frame.
	/// </summary>
	void AdButtonToggler(Transform adButton, bool activate=true){
		if (Advertisement.isReady() && CanShowAD){
			if (adButton.gameObject.activeSelf!=activate){
				NGUITools.SetActive(adButton.gameObject, activate);
			}
		}else{
			if (adButton.gameObject.activeSelf){
				NGUITools.SetActive(adButton.gameObject,false);
			}
		}
	}

	#region ADS_Availbility Checks

	public bool CanShowAD{
		get{
			// Requires both the cooldown since the last shown ad and a ready ad. lastAdTime starts
			// at zero, so the first ad waits until adCooldown seconds after start.
			if (Time.time-lastAdTime>=adCooldown && Advertisement.isReady()) return true;
			return false;
		}
	}


	//tell this class which ad button to show override previous db value
	public bool ShowStartScreenAd{
		set{
			startScreenAD=value;
			retryScreenAD=!value;
		}
	}

	//tell this class which ad button to show override previous db value
	public bool ShowRetryScreenAd{
		set{
			startScreenAD=!value;
			retryScreenAD=value;
		}
	}

	#endregion

	#region Ad Functions

	public void AdButtonClicked(){
		PlayAdvertisement(false);
		AnalyticsController.instance.AnalyticsEvent("Showing Ad",new System.Collections.Generic.Dictionary<string, object>(){
			{"Button ID","0"}
		});
	}
	/// <summary>
	/// After a reward ad the retry flag is set false, which also turns the start screen flag on.
	/// </summary>
	public void RewardButtonClicked(){
		PlayAdvertisement(true);
		ShowRetryScreenAd=false;
		AnalyticsController.instance.AnalyticsEvent("Showing Ad",new System.Collections.Generic.Dictionary<string, object>(){
			{"Button ID","1"}
		});
	}
	//bool param is shows whether the button was reward button or normal button
	void PlayAdvertisement(bool fromRewardButton=true){

		if (Advertisement.isReady()){
			Debug.Log("Showing ad");
			// Recorded before showing so CanShowAD starts the cooldown at once.
			lastAdTime=Time.time;
			var options = new ShowOptions { pause = true }; 
			options.resultCallback=(result=>{
				Debug.Log(result.ToString());
				// Only an ad watched to the end pays; a skipped or failed one gives nothing.
				if (result == ShowResult.Finished)
					GameUiController.instance.GetAdReward(fromRewardButton);
			});


			Advertisement.Show(null, options); 

		} 
	}
	#endregion
}
