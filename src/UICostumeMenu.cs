/*
 * Builds one costume button for each owned role that shares the given hero's base code, and
 * forwards clicks to a caller-supplied action. When the menu is disabled, it drops the action and
 * destroys every child of the grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class UICostumeMenu : MonoBehaviour
{
	#region Runtime Ref.
	[Header("Runtime Ref.")]
	public Action<Packet.UserRole>	changeHeroAction;
	#endregion
	
	#region Editor Ref.
	[Header("Editor Ref.")]
	public RectTransform	custumeBtnGrid;
	public UICostumeButton	costumeBtnPrefab;
	#endregion



	public void Initial( Packet.UserRole _heroUserData, Action<Packet.UserRole> _changeHeroAction = null )
	{
		changeHeroAction = _changeHeroAction;
		
		#region Create Costume Buttons
		// Integer division by 100 groups role codes: 10203 and 10299 both give 102 and appear
		// together, while 10301 gives 103 and does not.
		foreach( Packet.UserRole roleData in MonoSingleton<Player>.Instance.m_RemoteData.user_role.Where( x => x.role_code/100 == _heroUserData.role_code/100 ) )
		{
			UICostumeButton	newCostumeBtn = Instantiate<UICostumeButton>( costumeBtnPrefab );
			
			newCostumeBtn.transform.SetParent( custumeBtnGrid );
			newCostumeBtn.transform.localPosition = Vector3.zero;
			newCostumeBtn.transform.localScale = Vector3.one;
			newCostumeBtn.Initial( roleData );
			
			// Each loop iteration declares its own newCostumeBtn, so each listener reports the
			// role of its own button.
			newCostumeBtn.buttonComponent.onClick.AddListener( () => {
				ChangeHero( newCostumeBtn.heroData );
			} );
		}
		#endregion
	}

	private void OnDisable()
	{
		changeHeroAction = null;
		ReleaseButton();
	}

	private void ChangeHero( Packet.UserRole _role )
	{
		if( changeHeroAction != null )
			changeHeroAction( _role );
	}

	private void ReleaseButton()
	{
		// Destroy takes effect only at the end of the frame, so the set of children stays the same
		// while this loop walks it.
		foreach( Transform tran in custumeBtnGrid )
			Destroy( tran.gameObject );
	}
}
