/*
 * A GUITexture or GUIText button that Update polls every frame. A mouse-down over the button marks
 * it pressed. On release over it, the button plays a sound and runs whichever actions are set: a
 * SendMessage to functionToCall, a menu swap, opening a URL and loading a level. A special button
 * also fires while it is held, first after a start delay and then at every reaction interval. A
 * small button uses an enlarged hit area and moves while pressed, while other buttons can use a
 * shrunken hit area. Start must run first to cache the components and scale border and offset to
 * the screen.
 */
using System;
using UnityEngine;

[Serializable]
public class Button : MonoBehaviour
{
	public string functionToCall;

	public string functionParameterString;

	public GameObject menuToLoad;

	public string levelToLoad;

	public string urlToOpen;

	public bool deactivateRoot;

	public bool specialButton;

	public bool smallButton;

	public bool playSound;

	public bool flashEffect;

	public bool mouseOverScaleEffect;

	public bool useReverseBorder;

	/// <summary>
	/// specialButtonTimerStart counts the hold delay up to specialButtonStartTime, 0.25 seconds.
	/// specialButtonTimer then counts each repeat interval up to specialButtonReactionTime, 0.1
	/// seconds. For both, 0 means off and 0.01 means started.
	/// </summary>
	private float specialButtonTimer;

	private float specialButtonTimerStart;

	private float specialButtonStartTime;

	private float specialButtonReactionTime;

	private float border;

	private float offset;

	private float smallButtonScale;

	private float reverseBorder;

	private bool pressed;

	private GUITexture cacheGuiTexture;

	private GUIText cacheGuiText;

	private Transform cacheGuiTextureTransform;

	private Transform cacheGuiTextTransform;

	private Color startTextureColor;

	private Color startTextColor;

	private Vector3 startGuiTexturePosition;

	private Vector3 startGuiTextPosition;

	private Vector3 newMouseOverScale;

	public Button()
	{
		this.playSound = true;
		this.flashEffect = true;
		this.mouseOverScaleEffect = true;
		this.useReverseBorder = true;
		this.specialButtonStartTime = 0.25f;
		this.specialButtonReactionTime = 0.1f;
		this.border = 20f;
		this.offset = 50f;
		this.reverseBorder = 20;
	}

	public virtual void Start()
	{
		this.pressed = false;
		this.cacheGuiTexture = base.GetComponent<GUITexture>();
		this.cacheGuiText = base.GetComponent<GUIText>();
		if (base.GetComponent<GUITexture>())
		{
			this.cacheGuiTextureTransform = base.GetComponent<GUITexture>().transform;
			this.startTextureColor = this.cacheGuiTexture.color;
			this.startGuiTexturePosition = this.cacheGuiTextureTransform.position;
		}
		if (base.GetComponent<GUIText>())
		{
			this.cacheGuiTextTransform = base.GetComponent<GUIText>().transform;
			this.startTextColor = this.cacheGuiText.material.color;
			this.startGuiTextPosition = this.cacheGuiTextTransform.position;
		}
		// The border is in pixels and scales with screen width: at 1920 pixels wide it becomes 20
		// × 1920 / 960 = 40. The offset becomes a fraction of the screen height, 50 / 640 ≈ 0.078.
		this.border *= Screen.width / StaticVariables.BASE_WIDTH;
		this.offset /= StaticVariables.BASE_HEIGHT;
		this.specialButtonTimer = 0;
	}

	public virtual void Update()
	{
		// Scale and hover values restart from zero every frame, so they only reflect this frame's
		// pointer and press.
		Vector3 buttonScale = new Vector3(0, 0, 1f);
		this.newMouseOverScale = new Vector3(0, 0, 1f);
		Vector3 buttonPosition = default(Vector3);
		// A small button is put back at its start position before any press offset is applied
		// again further down.
		if (this.cacheGuiTextureTransform && this.smallButton)
		{
			buttonPosition = this.startGuiTexturePosition;
			this.cacheGuiTextureTransform.localScale = buttonScale;
			this.cacheGuiTextureTransform.position = buttonPosition;
		}
		if (this.cacheGuiTextTransform && this.smallButton)
		{
			buttonPosition = this.startGuiTextPosition;
			this.cacheGuiTextTransform.position = buttonPosition;
		}
		if (this.specialButtonTimerStart > 0)
		{
			this.specialButtonTimerStart += Time.deltaTime;
		}
		if (this.specialButtonTimerStart >= this.specialButtonStartTime)
		{
			this.specialButtonTimerStart = 0;
			this.specialButtonTimer = 0.01f;
		}
		if (this.specialButtonTimer > 0)
		{
			this.specialButtonTimer += Time.deltaTime;
		}
		if (this.mouseOverScaleEffect)
		{
			if (this.cacheGuiTexture && this.TextureHitTest(Input.mousePosition))
			{
				this.newMouseOverScale = new Vector3(0.018f, 0.02f, 1f);
			}
			if (this.cacheGuiTextureTransform)
			{
				this.cacheGuiTextureTransform.localScale = this.newMouseOverScale;
			}
		}
		// Small buttons pass this check on every held frame, not only on the frame the mouse goes down.
		if (Input.GetMouseButtonDown(0) || (this.smallButton && Input.GetMouseButton(0)))
		{
			if (this.cacheGuiTexture && this.TextureHitTest(Input.mousePosition))
			{
				buttonScale = new Vector3(this.smallButtonScale, this.smallButtonScale, 1f);
				buttonPosition = new Vector3(this.cacheGuiTextureTransform.position.x, this.cacheGuiTextureTransform.position.y + this.offset, 2f);
				this.pressed = true;
			}
			else if (!this.cacheGuiTexture && this.cacheGuiText && this.cacheGuiText.HitTest(Input.mousePosition))
			{
				buttonScale = new Vector3(this.smallButtonScale, this.smallButtonScale, 1f);
				buttonPosition = new Vector3(this.cacheGuiTextTransform.position.x, this.cacheGuiTextTransform.position.y + this.offset, 2f);
				this.pressed = true;
			}
			// A mouse-down starts the hold delay even when the pointer is not over the button.
			if (this.specialButtonTimer == 0 && this.specialButtonTimerStart == 0)
			{
				this.specialButtonTimerStart = 0.01f;
			}
		}
		if (this.pressed)
		{
			// Handling continues when the mouse is released, or when a held special button's
			// repeat timer has reached the reaction time.
			if (!Input.GetMouseButton(0) || (this.specialButton && !(this.specialButtonTimer < this.specialButtonReactionTime)))
			{
				if (this.specialButton)
				{
					if (!Input.GetMouseButton(0))
					{
						this.pressed = false;
						this.specialButtonTimer = 0;
						this.specialButtonTimerStart = 0;
					}
					else
					{
						// A held special button stays pressed, so it keeps firing on later
						// intervals.
						this.pressed = true;
					}
				}
				else
				{
					this.pressed = false;
					this.specialButtonTimer = 0;
					this.specialButtonTimerStart = 0;
				}
				// After the state updates above this test is still true, so the actions run on
				// release or on each repeat, and only if the pointer is over the button.
				if (!Input.GetMouseButton(0) || (this.specialButton && !(this.specialButtonTimer < this.specialButtonReactionTime)))
				{
					if ((this.cacheGuiTexture && this.TextureHitTest(Input.mousePosition)) || (this.cacheGuiText && this.cacheGuiText.HitTest(Input.mousePosition)))
					{
						if (this.playSound && AudioManager.soundEnabled != 0)
						{
							AudioManager.instance.soundButtonSource.Play();
						}
						if (!string.IsNullOrEmpty(this.functionToCall))
						{
							if (!string.IsNullOrEmpty(this.functionParameterString))
							{
								base.SendMessage(this.functionToCall, this.functionParameterString);
							}
							else
							{
								base.SendMessage(this.functionToCall);
							}
						}
						if (this.menuToLoad)
						{
							if (this.deactivateRoot)
							{
								base.transform.root.gameObject.SetActiveRecursively(false);
							}
							else
							{
								base.transform.parent.gameObject.SetActiveRecursively(false);
							}
							this.menuToLoad.SetActiveRecursively(true);
						}
						if (!string.IsNullOrEmpty(this.urlToOpen))
						{
							StaticVariables.OpenURLTop(this.urlToOpen);
						}
						// "RESTART" reloads the current scene. The time scale is reset to 1 before
						// any level loads.
						if (this.levelToLoad == "RESTART")
						{
							Time.timeScale = 1f;
							Application.LoadLevel(Application.loadedLevel);
						}
						else if (!string.IsNullOrEmpty(this.levelToLoad))
						{
							Time.timeScale = 1f;
							Application.LoadLevel(this.levelToLoad);
						}
					}
				}
			}
		}
		if (this.cacheGuiTexture)
		{
			if (this.flashEffect)
			{
				if (this.pressed && this.TextureHitTest(Input.mousePosition))
				{
					this.cacheGuiTexture.color = new Color(0.6f, 0.6f, 0.6f, 1f);
				}
				else
				{
					this.cacheGuiTexture.color = this.startTextureColor;
				}
			}
		}
		else if (this.cacheGuiText)
		{
			if (this.flashEffect)
			{
				if (this.pressed && this.cacheGuiText.HitTest(Input.mousePosition))
				{
					this.cacheGuiText.material.color = new Color(1f, 1f, 0, 1f);
				}
				else
				{
					this.cacheGuiText.material.color = this.startTextColor;
				}
			}
		}
		if (this.cacheGuiTextureTransform && this.smallButton)
		{
			this.cacheGuiTextureTransform.localScale = buttonScale;
			this.cacheGuiTextureTransform.position = buttonPosition;
		}
		if (this.cacheGuiTextTransform && this.smallButton)
		{
			this.cacheGuiTextTransform.position = buttonPosition;
		}
		// After each repeat the interval restarts at 0.01, so the next one fires after about 0.09
		// seconds.
		if (this.specialButtonTimer >= this.specialButtonReactionTime)
		{
			this.specialButtonTimer = 0.01f;
		}
	}

	/// <summary>
	/// A small button grows its rectangle by the border on every side. Other buttons shrink it by
	/// 20 pixels per side, so a 200 × 80 rectangle becomes 160 × 40.
	/// </summary>
	public virtual bool TextureHitTest(Vector2 position)
	{
		Rect screenRect = this.cacheGuiTexture.GetScreenRect();
		if (this.smallButton)
		{
			screenRect.x -= this.border;
			screenRect.y -= this.border;
			screenRect.width += this.border * 2;
			screenRect.height += this.border * 2;
		}
		else if (this.useReverseBorder)
		{
			screenRect.x = screenRect.x + this.reverseBorder;
			screenRect.y = screenRect.y + this.reverseBorder;
			screenRect.width = screenRect.width - this.reverseBorder * 2;
			screenRect.height = screenRect.height - this.reverseBorder * 2;
		}
		return screenRect.Contains(position);
	}

	public virtual void Main()
	{
	}

}
