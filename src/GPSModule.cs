using UnityEngine;
using System;

/// <summary>
/// RequestUserLocation has an empty body and never invokes its callback.
/// </summary>
public class GPSModule : MonoBehaviour
{

	public void RequestUserLocation( Action<int, float, float>  _GetLocationReaction )
	{}

}
