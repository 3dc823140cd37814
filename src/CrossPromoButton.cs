/*
 * Shows a cross-promotion button only while the PSDK location manager reports its location as
 * ready. Awake hides the object if the location is not ready. The loaded and failed callbacks turn
 * it on or off, and Update hides it when the device has no internet reachability. A click reports
 * the location and, if it is ready, logs an analytics event and shows the promotion. SetActive
 * logs an impression event only when canLogImpression is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale.Plugins.PSDK;

public class CrossPromoButton : MonoBehaviour
{
	private IPsdkLocationManagerService _locationManager;
	
	/// <summary>
	/// Every callback compares against this string, so events for other locations are ignored.
	/// </summary>
	private string CROSS_PROMO_LOCATION = "BUTTON_PAGEABLE";
	public static bool canLogImpression = false;
	void Awake()
	{
		_locationManager = PSDKMgr.Instance.GetLocationManagerService();
		// With no location manager, the object keeps its current active state. Clicks and
		// impressions then do nothing.
		if (_locationManager != null)
		    gameObject.SetActive(_locationManager.IsLocationReady(CROSS_PROMO_LOCATION));
	}
	
	void OnEnable()
	{
	}

	public void SetActive()
	{
		if(_locationManager != null && _locationManager.IsLocationReady(CROSS_PROMO_LOCATION) && canLogImpression)
		    LogEvent(GetCpButtonFlurryName () + "_cp_button_Imp", null);
	}
	
	void Update ()
	{
		// This only hides the button. Within this class, only OnPsdkLocationLoaded makes it active
		// again.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		    gameObject.SetActive(false);
	}
	
	void OnPsdkLocationLoaded (string location, long attributes)
	{
		if (location == CROSS_PROMO_LOCATION) 
		{
		    Debug.Log("Location CrossPromo Loaded");
			gameObject.SetActive(true);
		}
	}

	public void OnPsdkLocationFailed (string location, string message)
	{
		if (location == CROSS_PROMO_LOCATION) 
		{
		    Debug.Log("Location CrossPromo Failed");
			gameObject.SetActive(false);
		}	
	}
	
	void OnShown (string location, long attributes)
	{
		if(location == CROSS_PROMO_LOCATION)
		{
		}
	}

	void OnShownFailed (string location, long attributes)
	{
		if(location == CROSS_PROMO_LOCATION)
		{
		}
	}

	void OnClosed (string location, long attributes)
	{
		if(location == CROSS_PROMO_LOCATION)
		{
		    Debug.Log ("OnClosed");
		}
	}
	
	public void CrossPromoButtonClick()
	{
		// Reported before the readiness check, so every click is reported even when nothing is
		// shown. Without a location manager there is nothing to report or show.
		if(_locationManager == null) return;
		_locationManager.ReportLocation(CROSS_PROMO_LOCATION);
		if(_locationManager.IsLocationReady(CROSS_PROMO_LOCATION))
		{
			LogEvent(GetCpButtonFlurryName() + "_cp_button_click", null);
			_locationManager.Show(CROSS_PROMO_LOCATION);
		}
	}
	
	public void LogEvent(string eventName, IDictionary<string, object> eventParameters)
	{
		PSDKMgr.Instance.GetAnalyticsService().LogEvent(1, eventName, eventParameters, false);
	}

	/// <summary>
	/// Fixed prefix for analytics event names, giving for example DressUp_cp_button_click and
	/// DressUp_cp_button_Imp.
	/// </summary>
	private string GetCpButtonFlurryName()
	{
		return "DressUp";
	}
}
