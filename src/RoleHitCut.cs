/*
 * Plays hit reactions. When an EffectCheckMode object exists, it triggers the wound animation on
 * EnemyModel. Otherwise it picks a character model based on whose turn it is. In both cases it
 * sends the Shock trigger to the scene camera.
 */
using UnityEngine;

public class RoleHitCut : MonoBehaviour{
	public void RoleHitAnimation(){
		GameObject obj = GameObject.Find("EffectCheckMode");
		if(obj)
		{
			GameObject model = GameObject.Find("EnemyModel");
			model.GetComponentInChildren<Animator>().SetTrigger("Wound");
			MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>().SetTrigger("Shock");
		}else{
			bool turn = MonoSingleton<StageManager>.Instance.m_StageData.IsPlayerTurn();
			int index = 0;
			if(turn){
				// On the player's turn the model at index 5 is animated; otherwise the model at
				// index 0 is.
				index = 5;
			}
			string tinyName = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[index].name.Substring(0,1);
			// Models whose name starts with H get the WoundBig trigger, and all others get
			// Wound02.
			if(tinyName.Equals("H")){
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList[index].GetComponentInChildren<Animator>().SetTrigger("WoundBig");
			}else{
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList[index].GetComponentInChildren<Animator>().SetTrigger("Wound02");
			}
			
			MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>().SetTrigger("Shock");
		}
	}
}
