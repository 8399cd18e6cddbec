/*
 * Opens targetURL when any link in the assigned TextPic is clicked, whatever that link's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIURLButton : MonoBehaviour
{
    [Header("Editor Ref.")]
    public TextPic textPic;          // 顯示的文字
    public string targetURL;

    private void Awake()
    {
        if (textPic)
        {
            textPic.onHrefClick.AddListener(OpenPage);
        }
    }

    public void OpenPage(string herfName)
    {
        Application.OpenURL(targetURL);
    }
}
