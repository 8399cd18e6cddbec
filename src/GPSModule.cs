using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Asks the device's location service for the user's position and calls back with the service
/// status and the last latitude and longitude.
/// </summary>
public class GPSModule : MonoBehaviour
{

	public void RequestUserLocation( Action<int, float, float>  _GetLocationReaction )
	{
		StartCoroutine(RequestUserLocationCoroutine(_GetLocationReaction));
	}

	private IEnumerator RequestUserLocationCoroutine( Action<int, float, float>  _GetLocationReaction )
	{
		// The service starts only where the user allows it; it reports Running once it has a fix.
		if (Input.location.isEnabledByUser) {
			Input.location.Start();
			while (Input.location.status == LocationServiceStatus.Initializing)
				yield return null;
		}
		_GetLocationReaction((int)Input.location.status, Input.location.lastData.latitude, Input.location.lastData.longitude);
	}

}
