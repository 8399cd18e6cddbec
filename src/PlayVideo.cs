/*
 * On Start, plays the opening movie full screen, which input can cancel. It then disables itself
 * and loads the StartPage level asynchronously through the ResourceManager singleton.
 */
using System.Collections;
using UnityEngine;

public class PlayVideo : MonoBehaviour
{
    void Start()
    {
        Play("Openning.mp4");
    }

    void Play(string videoPath)
    {
        StartCoroutine(PlayVideoCoroutine(videoPath));
    }

    IEnumerator PlayVideoCoroutine(string videoPath)
    {
        Handheld.PlayFullScreenMovie(
        videoPath,
        Color.black,
        FullScreenMovieControlMode.CancelOnInput);

        // Handheld.PlayFullScreenMovieのエラー回避
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // 動画終了後にゲーム画面に戻る
        enabled = false;

        // Runs only after the two frame waits, so the level change happens once the movie call has
        // returned.
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
    }
}
