/*
 * A mouse-driven menu button on a GUITexture or GUIText. A press counts only if it starts over the
 * element, and the click fires on release only if the pointer is still over it. A click plays a
 * sound, then runs the set actions in order: a message to this object's components, a menu swap, a
 * URL, a level load. Each frame the element is also tinted to show whether it is pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class Button_OLD : MonoBehaviour
{
	public string functionToCall;
	public string functionParameterString;
	public GameObject menuToLoad;
	public string levelToLoad;
	public string urlToOpen;
	public bool deactivateRoot;

	private bool pressed;
	private GUITexture cacheGuiTexture;
	private GUIText cacheGuiText;

	public virtual void Awake()
	{
		pressed = false;
		cacheGuiTexture = this.GetComponent<GUITexture>();
		cacheGuiText = this.GetComponent<GUIText>();
	}

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// The text's hit test starts a press only when there is no texture; when both exist,
			// the texture decides.
			if (cacheGuiTexture && cacheGuiTexture.HitTest(Input.mousePosition))
			{
				pressed = true;
			}
			else
			{
				if (!cacheGuiTexture && cacheGuiText && cacheGuiText.HitTest(Input.mousePosition))
				{
					pressed = true;
				}
			}
		}
		// Release after a press; pressed is cleared whether or not the pointer is still over the
		// element.
		if (pressed && !Input.GetMouseButton(0))
		{
			pressed = false;
			if ((cacheGuiTexture && cacheGuiTexture.HitTest(Input.mousePosition)) ||
				(cacheGuiText && cacheGuiText.HitTest(Input.mousePosition)))
			{
				AudioManager.instance.PlaySound(AudioManager.instance.soundButton);

				if (!string.IsNullOrEmpty(functionToCall))
				{
					if (!string.IsNullOrEmpty(functionParameterString))
					{
						this.SendMessage(functionToCall, this.functionParameterString);
					}
					else
					{
						this.SendMessage(functionToCall);
					}
				}
				if (menuToLoad)
				{
					// deactivateRoot chooses whether the whole hierarchy or only the parent is
					// hidden before menuToLoad is shown.
					if (deactivateRoot)
					{
						transform.root.gameObject.SetActiveRecursively(false);
					}
					else
					{
						transform.parent.gameObject.SetActiveRecursively(false);
					}
					menuToLoad.SetActiveRecursively(true);
				}
				if (!string.IsNullOrEmpty(urlToOpen)) StaticVariables.OpenURLTop(urlToOpen);
				// "RESTART" reloads the current scene; timeScale is set back to 1 before either
				// kind of load.
				if (levelToLoad == "RESTART")
				{
					Time.timeScale = 1.0f;
					Application.LoadLevel(Application.loadedLevel);
				}
				else if (!string.IsNullOrEmpty(levelToLoad))
				{
					Time.timeScale = 1.0f;
					Application.LoadLevel(levelToLoad);
				}
			}
		}
		if (cacheGuiTexture)
		{
			if (pressed && cacheGuiTexture.HitTest(Input.mousePosition))
			{
				cacheGuiTexture.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			}
			else
			{
				cacheGuiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			}
		}
		else if (cacheGuiText)
		{
			if (pressed && cacheGuiText.HitTest(Input.mousePosition))
			{
				cacheGuiText.material.color = new Color(1.0f, 0.75f, 0.0f, 1.0f);
			}
			else
			{
				cacheGuiText.material.color = new Color(0.0f, 0.5f, 1.0f, 1.0f);
			}
		}
	}
}
