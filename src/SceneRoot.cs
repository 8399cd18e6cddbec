using UnityEngine;
/// <summary>
/// Holds the ground positions and the camera for each scene background.
/// </summary>
public class SceneRoot : MonoBehaviour {

    /*シーン背景にキャラクター地面を設定するためのスクリプト*/
    public Transform[] m_Scenepos;
    /*シーンによっては地面の位置が変わってしまうからTransform配列にしている*/
    public Camera m_SceneCam;
    /// <summary>
    /// The orbs of the battle scene.
    /// </summary>
    public OrbManager m_OrbManager;
}
