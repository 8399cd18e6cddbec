/*
 * Wraps the Partytrack SDK as a singleton that starts tracking for two recognised bundle
 * identifiers, reports purchases, and maps game events to numeric event categories. Start runs the
 * startup registration with an empty callback. It then creates a child object carrying a
 * GameFlowRecord, which other code reaches through m_GameFlowEvent. SendEvent reads the bundle
 * identifier on every call and falls back to category 50000 for any event or bundle it does not
 * match.
 */
using UnityEngine;
using System;
public class PartyTrackController : MonoSingleton<PartyTrackController> {
	

	/// <summary>
	/// Holds the callback passed to StartUpRegister_installEvent, which is invoked at the end of
	/// that same call rather than later.
	/// </summary>
	private System.Action m_StartUpRegisterCallBack;

    public GameFlowRecord m_GameFlowEvent;
	void Start() {
		StartUpRegister_installEvent (()=>{});

		// Parenting the new object under this singleton places the GameFlowRecord in the
		// controller's hierarchy, so it is destroyed along with it.
		m_GameFlowEvent = (new GameObject ("GameFlowEvent")).AddComponent<GameFlowRecord>();
		m_GameFlowEvent.transform.parent = transform;
	}
	
	/// <summary>
	/// Tracking starts only when the bundle identifier equals one of the two expected values, each
	/// with its own key. Any other bundle skips the start but still runs the callback.
	/// </summary>
	public void StartUpRegister_installEvent(System.Action iCallBack) {
		string _bundleName = Application.bundleIdentifier;
		m_StartUpRegisterCallBack = iCallBack;
		
		if (_bundleName == "com.teldatia.oz.zhtw")
			Partytrack.start (0, "YOUR_PARTYTRACK_APP_KEY_ZHTW");
		if (_bundleName == "com.teldatia.oz.zhen")
			Partytrack.start (0, "YOUR_PARTYTRACK_APP_KEY_ZHEN");

		// The callback is called synchronously whether or not tracking started, and a null
		// iCallBack throws NullReferenceException here.
		m_StartUpRegisterCallBack ();
	}
    
	/// <summary>
	/// Reports a purchase of productId at the given price. An empty productId or currency, or a
	/// price of zero or less, sends nothing.
	/// </summary>
	public void SendPayment (string productId, string currency, float price) {
		if (productId != string.Empty && currency != string.Empty && price > 0) {
			// The quantity is fixed at 1, and the float price is widened to double for the SDK
			// call.
			Partytrack.sendPayment (productId, 1, currency, (double)price);
		}
	}
	public void SendEvent(PartyTrackEvent _PartyEvent) {
		string _bundleName = Application.bundleIdentifier;
		// This default category is kept when no branch below matches the event, or when the bundle
		// identifier is neither of the two checked values.
		int _event_cat = 50000;
		
		#region LevelUp
		// LevelUp_02 through LevelUp_15 map to the consecutive categories 60873 to 60886, with the
		// same number for both bundles. For example, LevelUp_05 yields 60876.
		if (_PartyEvent == PartyTrackEvent.LevelUp_02) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60873;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60873;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_03) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60874;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60874;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_04) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60875;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60875;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_05) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60876;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60876;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_06) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60877;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60877;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_07) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60878;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60878;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_08) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60879;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60879;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_09) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60880;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60880;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_10) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60881;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60881;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_11) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60882;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60882;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_12) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60883;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60883;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_13) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60884;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60884;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_14) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60885;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60885;
		}
		else if (_PartyEvent == PartyTrackEvent.LevelUp_15) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60886;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60886;
		}
		#endregion
        
		#region BuyEmerald
		else if (_PartyEvent == PartyTrackEvent.BuyEmerald_001) {
			// BuyEmerald_001 through BuyEmerald_180 take 60864 to 60870 in the order listed, again
			// identical for both bundles.
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60864;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60864;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyEmerald_006) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60865;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60865;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyEmerald_014) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60866;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60866;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyEmerald_030) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60867;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60867;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyEmerald_050) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60868;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60868;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyEmerald_120) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60869;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60869;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyEmerald_180) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60870;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60870;
		}
		#endregion

		#region PackageShop
		else if (_PartyEvent == PartyTrackEvent.BuyJuniorPackage_01) {
			// The two junior package events take 60871 and 60872 for both bundles.
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60871;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60871;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyJuniorPackage_02) {
			if (_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 60872;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 60872;
		}
		else if (_PartyEvent == PartyTrackEvent.TutorialComplete) {
			// From TutorialComplete onward the category depends on the bundle, and the two
			// identifiers get different numbers, for example 56641 versus 56648 here.
			if(_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 56641 ;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 56648;
		}
		else if (_PartyEvent == PartyTrackEvent.RegisterIDComplete) {
			if(_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 56642 ;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 56651;
		}
		else if (_PartyEvent == PartyTrackEvent.FBBindingComplete) {
			if(_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 56643 ;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 56652;
		}
		else if (_PartyEvent == PartyTrackEvent.NextDayLogin) {
			if(_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 56644 ;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 56653;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyJuniorPackageGold) {
			if(_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 56645 ;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 56654;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyOrbPackage) {
			if(_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 56646 ;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 56656;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyClothesPackage) {
			if(_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 56647 ;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 56657;
		}
		else if (_PartyEvent == PartyTrackEvent.BuyJuniorPackage5Star) {
			// The numbers in this group are not ordered by branch position, so when changing an
			// event, read its pair from its own branch.
			if(_bundleName == "com.teldatia.oz.zhtw")
				_event_cat = 56649 ;
			if (_bundleName == "com.teldatia.oz.zhen")
				_event_cat = 56655;
		}
		#endregion

		// Exactly one category is sent per call, even when the event is unmatched and 50000 is
		// used.
		Partytrack.sendEvent (_event_cat);
	}



}
