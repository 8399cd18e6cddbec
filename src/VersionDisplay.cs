/*
 * Loads a Revision text resource at Start and can draw it as a small label near the screen's lower
 * right corner.
 */
using UnityEngine;

public class VersionDisplay : MonoBehaviour {

    [Header("Runtime Ref.")]
    public TextAsset m_TextAsset = null;
    [Header("Editor Param")]
    public GUIStyle m_GUIStyle = null;
    [Header("Runtime Param")]
    public string m_VersionNumber = "NULL";

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Without a Revision asset, m_VersionNumber keeps its NULL text.
        m_TextAsset = Resources.Load("Revision") as TextAsset;
        if (m_TextAsset != null)
        {
            m_VersionNumber = "REVISION  " + m_TextAsset.text;
        }
    }

    void DisplayReversion()
    {
        int width = Screen.width;
        int height = Screen.height;
        // On a 1920 by 1080 screen the font size is 24, and the label starts at x 1689.6, y 1036.8
        // and is 192 wide and 21 high.
        m_GUIStyle.fontSize = width / 80;
        GUI.Label(new Rect(width * 0.88f, height * 48 / 50f, width * 0.1f, height / 50), this.m_VersionNumber, this.m_GUIStyle);
    }
}
