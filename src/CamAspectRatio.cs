/*
 * Adjusts a camera's field of view every frame from the screen's aspect ratio. It offsets from the
 * value read once in Awake, so the per-frame changes never compound.
 */
using UnityEngine;

public class CamAspectRatio : MonoBehaviour {
    
    public enum LocatedStage {
        Lobby,
        Battle
    }

    [Header("Runtime Param.")]
    public float screenHeightRatio;
    public float lobbyOriFOV;

    [Header("Editor Ref.")]
    public Camera cameraComponent;

    [Header("Editor Param.")]
    public LocatedStage locatedStage;

    private void Awake() {
        lobbyOriFOV = cameraComponent.fieldOfView;
    }
    private void LateUpdate() {
        switch (locatedStage) {
            case LocatedStage.Lobby:
                // Height per 16 units of width: 1920x1080 gives 9 and keeps the base FOV, while
                // 2340x1080 gives about 7.38 and lowers it by about 4.
                screenHeightRatio = Screen.height * 16f / Screen.width;
                cameraComponent.fieldOfView = (screenHeightRatio - 9) * 2.5f + lobbyOriFOV;
                break;
            case LocatedStage.Battle:
                screenHeightRatio = Screen.height * 16f / Screen.width;
                // Battle uses twice the slope, so 2340x1080 lowers the FOV by about 8.
                cameraComponent.fieldOfView = (screenHeightRatio - 9) * 5 + lobbyOriFOV;
                break;
        }
        
    }
}
