/*
 * Configures the AppsFlyer SDK once dependencies are injected, registers this view for conversion
 * and in-app validation callbacks, and records an app launch. Only conversion data is acted on: it
 * is handed as a raw string to the injected stats command.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class AppsFlyerTrackerCallbacks : View
{
	[Inject]
	public IStatsCommand StatsCommand { get; set; }

	[PostConstruct]
	public void PostConstruct()
	{
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APP_ID");
	
		// The receiver object and method names are passed as strings, so renaming this class or
		// its callback methods breaks delivery without any compile error.
		AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");

		AppsFlyer.trackAppLaunch();
	} 

	public void didReceiveConversionData(string conversionData)
	{
		StatsCommand.AppsFlyerData(conversionData);
	}

	public void didReceiveConversionDataWithError(string error)
	{
	}

	public void didFinishValidateReceipt(string validateResult)
	{
	}

	public void didFinishValidateReceiptWithError(string error)
	{
	}

	public void onAppOpenAttribution(string validateResult)
	{
	}

	public void onAppOpenAttributionFailure(string error)
	{
	}

	public void onInAppBillingSuccess(string res)
	{
	}

	public void onInAppBillingFailure(string error)
	{
	}
}
