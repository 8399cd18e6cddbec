using UnityEngine;
using UnityEngine.UI;


public class UIVersion : MonoBehaviour {
	private void Awake () {
        Text versionText = base.gameObject.GetComponent<Text>();

        if (versionText != null) {
            string[] versions = GameInitializer.Instance.Version.Split('.');
            string version = null;
            for (int i = 0; i < versions.Length - 1; i++) {
                version += versions[i];
                if (i < 2) version += '.';
            }

            versionText.text = version;
        }
	}
}
