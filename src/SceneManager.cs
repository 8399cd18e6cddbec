/*
 * Loads one content scene at a time through ResourceManager, finds its root object by the scene's
 * name and parents it under this object. m_IsSceneLoadComplate stays false from the start of a
 * load until that root is attached. A separate "Battle" scene supplies the dice object, which is
 * tracked apart from the content scene. Release clears both.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class SceneManager : SceneBase
{
    public enum SceneList
    {
        Lobby,
        Desert,
        SkyTree,
        Scene01,
        Scene02,
        Scene03,
        Scene04,
        ArenaBox
    }

    public GameObject m_CurrentSceneObject = null;
    public GameObject m_DiceSceneObject = null;
    public LobbySceneRoot m_LobbySceneRoot = null;

    /// <summary>
    /// Starts true so that callers see no load pending before the first LoadScene call.
    /// </summary>
    private bool m_IsSceneLoadComplate = true;
    private String m_CurrentScene = String.Empty;

    public void LoadScene<T>(T targetScene)
    {
        // The target's ToString is the scene name, so SceneList.Desert loads "Desert.unity" and
        // waits for a root object named "Desert". Asking for the current scene again does nothing.
        if (m_CurrentScene.Equals(targetScene.ToString()))
        {
            return;
        }
        m_IsSceneLoadComplate = false;

        if (m_CurrentSceneObject != null)
        {
            Destroy(m_CurrentSceneObject);
            m_CurrentSceneObject = null;
            // The old root is destroyed and its scene unloaded before the new load starts, so only
            // one content scene root is kept.
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentScene.ToString());
        }

        StartCoroutine(LoadSceneCoroutine<T>(targetScene, null));
    }

    private IEnumerator LoadSceneCoroutine<T>(T targetScene, System.Action finishEvent = null)
    {
        bool waiting = true;
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(targetScene.ToString() + ".unity", true, () =>
        {
            waiting = false;
        });

        // Polls the completion callback's flag every 0.01 seconds, because the load call itself is
        // not awaited.
        while (waiting)
        {
            yield return new WaitForSeconds(0.01f);
        }

        m_CurrentScene = targetScene.ToString();

        // The root may appear after the load callback, so Find is retried until it returns an
        // object.
        while (m_CurrentSceneObject == null)
        {
            yield return new WaitForSeconds(0.01f);
            m_CurrentSceneObject = GameObject.Find(m_CurrentScene);
        }

        m_CurrentSceneObject.transform.SetParent(this.transform);
        m_IsSceneLoadComplate = true;

        if (m_CurrentScene == "Lobby")
        {
            // Searches the whole hierarchy under this object, so the lobby root must sit under the
            // scene root attached above.
            m_LobbySceneRoot = this.GetComponentInChildren<LobbySceneRoot>();
        }
        else
        {
            m_LobbySceneRoot = null;
        }

        if (finishEvent != null)
            finishEvent();

        Resources.UnloadUnusedAssets();
    }

    public void LoadScene(string sceneName, System.Action finishEvent = null)
    {
        if (m_CurrentScene.Equals(sceneName))
        {
            return;
        }
        m_IsSceneLoadComplate = false;

        if (m_CurrentSceneObject != null)
        {
            Destroy(m_CurrentSceneObject);
            m_CurrentSceneObject = null;
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentScene.ToString());
        }

        StartCoroutine(LoadSceneCoroutine(sceneName, finishEvent));
    }

    private IEnumerator LoadSceneCoroutine(string targetScene, System.Action finishEvent = null)
    {
        if (string.IsNullOrEmpty(targetScene))
        {
            yield break;
        }

        // Unlike the generic path, the name is passed without the ".unity" suffix, the root is
        // looked up once without retrying, and the lobby root is not updated.
        yield return MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(targetScene,true, null);

        m_CurrentScene = targetScene;
        m_CurrentSceneObject = GameObject.Find(targetScene);
        m_CurrentSceneObject.transform.SetParent(transform);
        m_IsSceneLoadComplate = true;

        if (finishEvent != null)
            finishEvent();
    }

    public bool IsSceneLoadComplate()
    {
        return m_IsSceneLoadComplate;
    }

    public void Release()
    {
        if (m_CurrentSceneObject != null)
        {
            Destroy(m_CurrentSceneObject);
            m_CurrentSceneObject = null;
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentScene.ToString());
        }

        if (m_DiceSceneObject != null)
        {
            Destroy(m_DiceSceneObject);
            m_DiceSceneObject = null;
            UnityEngine.SceneManagement.SceneManager.UnloadScene("Battle");
        }

        // Clearing the name lets any later LoadScene proceed, even one for the scene just
        // released.
        m_CurrentScene = String.Empty;
        m_LobbySceneRoot = null;

        Resources.UnloadUnusedAssets();
    }

    public void LoadDiceScene()
    {
        if (m_DiceSceneObject != null)
        {
            Destroy(m_DiceSceneObject);
        }

        StartCoroutine(LoadDiceSceneCoroutine());
    }

    IEnumerator LoadDiceSceneCoroutine()
    {
        bool waiting = true;
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("Battle", true, () =>
        {
            waiting = false;
        });

        while (waiting)
        {
            yield return null;
        }

        // The dice object is taken by its fixed name once the "Battle" load reports completion,
        // which is polled every frame.
        m_DiceSceneObject = GameObject.Find("DiceThrowThing");
        m_DiceSceneObject.transform.SetParent(this.transform);
    }
}
