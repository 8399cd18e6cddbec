// Stands in for the web view plug-in (WebViewBehavior, WebViewCallback and the plug-in's sample
// WebViewCallbackTest). A plain stand-in: there is no browser; it keeps the URL it was asked to load
// and its visibility, and takes a callback that it never calls, since no page ever loads.
using UnityEngine;

public class WebViewCallback
{
}

public class WebViewCallbackTest : WebViewCallback
{
}

public class WebViewBehavior : MonoBehaviour
{
	/// <summary>
	/// The last URL given to LoadURL; null before the first load and after Terminate.
	/// </summary>
	public string Url { get; private set; }

	public bool Visibility { get; private set; }

	public void LoadURL(string url)
	{
		Url = url;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool visibility)
	{
		Visibility = visibility;
	}

	public void setCallback(WebViewCallback callback)
	{
	}

	/// <summary>
	/// Closes the view: no URL, hidden.
	/// </summary>
	public void Terminate()
	{
		Url = null;
		Visibility = false;
	}
}
