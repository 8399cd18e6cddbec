/*
 * Wraps a single Unity WWW request. The caller builds it with a URL, may add form fields through
 * POST, and then calls Send. Send starts a coroutine that creates the request and polls it once
 * per frame until it finishes, then runs the callback. The text, texture, bytes, audio and asset
 * bundle accessors log a warning and return an empty or null value when no request exists or the
 * request failed. m_IsDone is shared between that coroutine and Dispose, and either one can end
 * the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeldatiaWWW
{
    // Requested url data.
    private string m_URL;
    // AssetBundle WWW to download.
    private WWW m_WWW;
    // Post args.
    private Hashtable _postArgs;
    // Is WWW done.
    private bool m_IsDone;

    /// <summary>
    /// Only stores the URL; no request exists until Send runs RunWWW.
    /// </summary>
    public TeldatiaWWW(string iURL)
    {
        m_URL = iURL;
        m_WWW = null;
        m_IsDone = false;
    }

    #region property

    /// <summary>
    /// Is WWW done.
    /// </summary>
    public bool isDone
    {
        get { return m_IsDone; }
    }

    /// <summary>
    /// A failed request and a missing request both give string.Empty, which is the value
    /// LoadTextAsset compares against to detect a failed load.
    /// </summary>
    public string text
    {
        get 
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);

                    return string.Empty;
                }

                return m_WWW.text;
            }

            Debug.LogWarning("www.text = WWW is null.");

            return string.Empty;
        }
    }

    /// <summary>
    /// Uses textureNonReadable, so the returned texture is not CPU-readable.
    /// </summary>
    public Texture texture
    {
        get 
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);

                    return null;
                }

                return m_WWW.textureNonReadable;
            }

            Debug.LogWarning("www.texture = WWW is null.");

            return null;
        }
    }

    public byte[] bytes
    {
        get 
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);

                    return null;
                }

                return m_WWW.bytes;
            }

            Debug.LogWarning("www.bytes = WWW is null.");

            return null;
        }
    }

    public AudioClip audioClip
    {
        get 
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);

                    return null;
                }

                return m_WWW.audioClip;
            }

            Debug.LogWarning("www.audio = WWW is null.");

            return null;
        }
    }

    public AssetBundle assetBundle
    {
        get 
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);

                    return null;
                }

                return m_WWW.assetBundle;
            }

            Debug.LogWarning("www.assetBundle = WWW is null.");

            return null;
        }
    }

    /// <summary>
    /// Get process value (0 - 1).
    /// </summary>
    public float progress
    {
        get 
        {
            if (m_WWW == null)
            {
                return 0f;
            }

            return m_WWW.progress;
        }
    }

#endregion



    // POST data.
    // iName = only ASCII string characters.
    // iValue = only ASCII string characters.
    // Can't use "+" string characters.
	public void POST(string iName, string iValue)
	{
		// The table is created lazily, so its being non-null is what makes RunWWW send a form POST
		// instead of a GET.
		if( _postArgs == null)
		{
			_postArgs = new Hashtable();
		}
		
		// The first value stored for a name wins; later calls with the same name are ignored.
		if (!_postArgs.ContainsKey(iName))
		{
			_postArgs.Add(iName, iValue);
		}
	}
    
    public string GET(string iPropertyName)
    {
        // Reads m_WWW directly, so this must only be called after Send has created the request.
        if(m_WWW.text != null)
        {
            // Takes the first occurrence of the name, then the text after the next '=' up to the
            // next newline or the end; for "a=1\nb=2", GET("b") finds index 4, '=' at 5, no
            // newline so end 7, and returns Substring(6, 1) = "2".
            int _indexStart = m_WWW.text.IndexOf(iPropertyName);
            if (_indexStart < 0)
            {
                return string.Empty;
            }
            int _indexEqual = m_WWW.text.IndexOf("=", _indexStart);
            if (_indexEqual < 0)
            {
                return string.Empty;
            }
            int _indexEnd = m_WWW.text.IndexOf("\n", _indexEqual);
            if (_indexEnd < 0)
            {
                _indexEnd = m_WWW.text.Length;
            }

            return m_WWW.text.Substring(_indexEqual + 1, _indexEnd - _indexEqual - 1);
        }

        return string.Empty;
    }

	public void Send(System.Action iResponse = null)
	{
        // Reset before starting so isDone reads false until this new request finishes.
        m_IsDone = false;

        TeldatiaThread.Start(RunWWW(iResponse));
	}
	
	private IEnumerator RunWWW(System.Action iResponse = null)
	{
		if (_postArgs == null)
		{
            m_WWW = new WWW(m_URL);
		}
		else
		{
            // Any stored POST field turns the request into a form POST built by GetPostData.
            m_WWW = new WWW(m_URL, GetPostData());
		}

        // Wait until done.
        while (!m_IsDone)
        {
            // Check download has finished.
            if (m_WWW != null && m_WWW.isDone)
            {
                // Load.
                m_IsDone = true;
            }

            // Yields one frame per check; Dispose also ends this loop by setting m_IsDone.
            yield return null;
        }

        if (iResponse != null)
        {
            // Runs only after the loop exits, which includes the case where Dispose ended it.
            iResponse();
        }
	}


	private WWWForm GetPostData()
	{
		WWWForm _post = new WWWForm();

		// Every key and value goes through ToString before being added to the form.
		foreach( DictionaryEntry de in _postArgs ) 
		{
			_post.AddField(de.Key.ToString(), de.Value.ToString());
		}
		
		return _post;
	}

	// 組POST指令
	public string GetPostString()
	{
		// Builds a query string from the stored fields in Hashtable enumeration order, e.g. fields
		// a=1 and b=2 can give "?a=1&b=2"; with no fields the result is just "?".
		string _text = "?";

		if (_postArgs == null)
		{
			return _text;
		}

		foreach( DictionaryEntry de in _postArgs) 
		{
            Debug.Log(de.Key.ToString() + " , " + (de.Key == null).ToString() + " , " + (de.Value == null).ToString());

			_text += de.Key.ToString() + "=" + de.Value.ToString() + "&";
		}

		// Drops the trailing '&'; the length check keeps a lone "?" unchanged when the table
		// exists but is empty.
		if (_text.Length > 1)
		{
			_text = _text.Substring( 0, _text.Length - 1 );
		}
		
		return _text;
	}

    /// <summary>
    /// Marks the request done, so a pending RunWWW loop exits on its next frame and still invokes
    /// its callback; after this, the accessors take their null-request path.
    /// </summary>
    public void Dispose()
    {
        Debug.LogWarning("Dispose");

        m_WWW.Dispose();
        m_WWW = null;
        m_IsDone = true;
    }
}
