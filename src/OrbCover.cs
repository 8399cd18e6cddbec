/*
 * Lets callers mark the linked orb Covered, or hide it outside the SetOrbs stage phase.
 */
using UnityEngine;
public class OrbCover : MonoBehaviour{
	public OrbSE m_Orb;
	public void SetCoverd(){
		m_Orb.CurrentState = OrbSE.OrbStateList.Covered;
	}
	public void SetDisable(){
		if(MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase() != StagePhaseList.SetOrbs){
			m_Orb.gameObject.SetActive(false);
		}
	}
}
