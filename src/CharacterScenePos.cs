using UnityEngine;
/// <summary>
/// Holds the ground positions and the camera for each scene background.
/// </summary>
public class CharacterScenePos : MonoBehaviour {

    /*シーン背景にキャラクター地面を設定するためのスクリプト*/
    public Transform[] Scenepos;
    /*シーンによっては地面の位置が変わってしまうからTransform配列にしている*/
    public Camera SceneCam;
}
