/*
 * Puts a localized string on the Text or TMP_Text component of the same object. The string is
 * looked up from key on Start, on each later enable, and whenever the shared onReLoad delegate
 * fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[ExecuteInEditMode]
[AddComponentMenu("UILocalize")]
public class UILocalize : MonoBehaviour
{
	public static OnReLoad onReLoad;

	public string key;

	private bool mStarted;
	private OnReLoad reload;

	/// <summary>
	/// Write-only: empty strings are skipped, and exceptions from setting the text are swallowed.
	/// </summary>
	public string value
{
    set
    {
        											try
		{
			if(!string.IsNullOrEmpty(value))
			{
                    Text com = GetComponent<Text>();
					if(com != null)
					{
						com.text = value;
					}
                    TMP_Text tmp = GetComponent<TMP_Text>();
					if(tmp != null)
					{
						tmp.text = value;
					}
			}
		}
		catch(Exception)
		{
		}
    }
}

	private void OnEnable ()
	{
		if (mStarted)
		{
            OnLocalize();
        }

        // The delegate is cached so that the removal in OnDisable matches the one added here.
        onReLoad += reload ??= OnReload();
    }

	private void OnDisable ()
	{
		onReLoad -= reload;
	}

	private void Start ()
	{
		mStarted = true;
        OnLocalize();
    }

	private void OnLocalize ()
	{
		// An empty key falls back to the component's current text; with both components present,
		// the TMP_Text text wins.
		if (string.IsNullOrEmpty(key))
		{
                Text com = GetComponent<Text>();
                if (com != null)
				{
					key = com.text;
				}
                TMP_Text tmp = GetComponent<TMP_Text>();
				if(tmp != null)
				{
					key = tmp.text;
				}
		}
      
        if (!string.IsNullOrEmpty(key))
        {
            value = Localization.Get(key);
        }
    }

    OnReLoad OnReload()
	{
		return ()=>{
			OnLocalize ();
		};
	}
}
