using UnityEngine;

namespace Belvonix.Ad
{
	public class MyAdColony {
		string appVersion = "1.0";
		string appId = string.Empty;   // Your AdColony app ID
		string zoneString = string.Empty;   // A comma-separated strings representing each zone you
		//   wish to configure in this AdColony session. Zones
		//   added in this way can not be added or modified at
		//   a later time.
		
		// Use this for instantiation
		public MyAdColony(){
			// Must run before Configure, which reads appId and zoneString.
			ConfigureZoneString ();
			
			// Configure AdColony
			AdColony.Configure(appVersion, appId, new string[] { zoneString });
			
			// specify a function to receive ad availability changes
			AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
		}

		// appIdとzoneStringを設定する
		void ConfigureZoneString() {
			appId = "YOUR_ADCOLONY_APP_ID";
			zoneString = "YOUR_ADCOLONY_ZONE_ID";
		}

		// Get callbacks any time an ad changes its status
		void OnAdAvailabilityChange(bool availability, string zoneId)
		{
			// Matches only the single configured zone. The body takes no action.
			if(availability && zoneId == zoneString) {
				//Ad has become available.
			}
		}

		public void ShowVideo() {

			//check Zone availability
			if (AdColony.IsVideoAvailable( zoneString ))
			{
				// Plays only when the zone reports a video; otherwise it only logs.
				Debug.Log("MyAdColony: triggered playing a video ad.");
				AdColony.ShowVideoAd(zoneString);
			}
			else{
				Debug.Log("MyAdColony: No video ad is available.");
			}
		}
	}
}
