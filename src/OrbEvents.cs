/*
 * Zeroes the z rotation of each direct child while keeping its x and y angles.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrbEvents : MonoBehaviour
{
	private List<GameObject> _childs;

	public void ResetZAxis(){
		int index;
		// The child list is filled once, on the first call, so children added afterwards are not
		// reset.
		if (_childs == null) {
			_childs = new List<GameObject>();
			for(index = 0; index < this.gameObject.transform.childCount; index ++){
				_childs.Add(this.gameObject.transform.GetChild(index).gameObject);
			}
		}
		foreach(GameObject child in _childs){
			Vector3 rot = child.gameObject.transform.localRotation.eulerAngles;
			child.gameObject.transform.localRotation = Quaternion.Euler(rot.x,rot.y,0);
		}
	}
	
}
