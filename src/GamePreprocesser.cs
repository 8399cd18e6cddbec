/*
 * Reloads its own scene until the static LoadTime counter passes 2, then loads GameInitializer.
 */
using UnityEngine;

public class GamePreprocesser : MonoBehaviour {
    public static int LoadTime=0;
    // Use this for initialization
    void Start () {
        // Because the counter is static, it survives the reloads: it goes 0, 1, 2, 3 across three
        // reloads, and the fourth Start loads GameInitializer.
        if (LoadTime <= 2)
        {
            LoadTime++;
            Debug.Log(LoadTime);
            Application.LoadLevel("GamePreprocesser");
        }
        else
        {
            Debug.Log(LoadTime);
            Application.LoadLevel("GameInitializer");
        }
	}
}
