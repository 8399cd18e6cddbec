/*
 * Forwards animation-event calls to the AudioManager singleton, passing the index through to its
 * battle effect, flow effect or voice playback.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{

    void PlayBattleSEAnimation(int idx)
    {
        MonoSingleton<AudioManager>.Instance.PlayBattleSE(idx);
    }
    void PlayFlowSEAnimation(int idx)
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(idx);
    }
    public void PlayVoiceAnimation(int idx)
    {
        MonoSingleton<AudioManager>.Instance.PlayVoice(idx);
    }
}
