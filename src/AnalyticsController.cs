using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

/// <summary>
/// Analytics controller class initiates events and transactions from Unity Analytics SDK.
/// For events:
/// It includes event names and event parameters.
/// For transaction events:
/// It uses transaction data from IAp Service.
/// </summary>

public class AnalyticsController : MonoBehaviour {

	public static AnalyticsController instance;

	//our project ID for new Unity Analytics:
	public string projectId="YOUR_UNITY_ANALYTICS_PROJECT_ID";

	void Awake(){
		instance=this;
	}
	
	void Start () {
		UnityAnalytics.StartSDK(projectId);
	}

	/// <summary>
	/// Passes the event straight to Unity Analytics; eventParams is used as given.
	/// </summary>
	public void AnalyticsEvent(string eventName, IDictionary<string,object> eventParams){
		UnityAnalytics.CustomEvent(eventName, eventParams);
	}

	//transactions
	public void TransactionEvent(string productId, decimal price, string currency, string receipt=null){
		UnityAnalytics.Transaction(productId, price, currency, receipt, null);
	}
}
