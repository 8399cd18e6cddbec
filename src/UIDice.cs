/*
 * Keeps one dice object under this transform. Assigning a new one deactivates the previous one,
 * reparents the new one here and resets its local position, rotation and scale.
 */
using UnityEngine;

public class UIDice : MonoBehaviour
{
	[SerializeField]
	private GameObject _diceCache = null;
	public GameObject dice
	{
		get
		{
			return _diceCache;
		}
		set
		{
			if( _diceCache == value )
				return;
			if( null != _diceCache)
			{
				_diceCache.SetActive(false);
			}

			_diceCache = value;
			if( null == _diceCache)
				return;
			
			_diceCache.transform.SetParent(this.gameObject.transform);
			_diceCache.transform.localPosition = Vector3.zero;
			_diceCache.transform.localRotation = Quaternion.identity;
			_diceCache.transform.localScale = Vector3.one;
			
		}
	}
}
