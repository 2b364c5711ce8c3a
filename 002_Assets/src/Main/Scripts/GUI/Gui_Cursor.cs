/*
 * Moves a cursor sprite to the mouse each frame and watches for rapid clicking. ClickMonitor
 * counts clicks within a window that starts at the first click. Reaching the limit starts a
 * cooldown, during which clicks are ignored, and shows an overclick effect. Cursor art is swapped
 * through the static set.
 */
using UnityEngine;

public class Gui_Cursor : Gui
{
	public class ClickMonitor
	{
		public float coolDownTimer = 0;
		public bool showingPenaltyHelp = false;
		public bool closeByRHItem = false;

		private int clicks = 0;
		private float clickTimer = 0;

		public void addClick()
		{
			if(coolDownTimer > 0)
			{
				return;
			}
			if(clicks == 0)
			{
				// The window opens only on the first click; later clicks within it don't extend
				// it.
				clickTimer = Constants.MULTI_CLICK_TIMER;
			}
			clicks++;
			if(clicks >= Constants.CLICKS_IN_A_ROW)
			{
				resetCounters();
				coolDownTimer = Constants.TOTAL_PENALTY_TIME;
				showingPenaltyHelp = true;
				(GuiManager.current.getGui("rhog_bar") as Gui_RHogBar).overclickEffect.Show();
			}
		}

		public void resetCounters()
		{
			clicks = 0;
			clickTimer = 0;
		}

		public void update(float deltaTime)
		{
			if(clickTimer > 0)
			{
				clickTimer = GCTools.approachValue(clickTimer, 0, deltaTime);
				if(clickTimer == 0)
				{
					resetCounters();
				}
			}
			if(coolDownTimer > 0)
			{
				coolDownTimer = GCTools.approachValue(coolDownTimer, 0, deltaTime);
				// closeByRHItem ends the cooldown on the next update after it is set, and both
				// flags clear together once the cooldown reaches zero.
				if(closeByRHItem)
				{
					coolDownTimer = 0;
				}
				if(coolDownTimer == 0)
				{
					showingPenaltyHelp = false;
					closeByRHItem = false;
				}
			}
		}
	}

	public static Gui_Cursor instance;

	public ClickMonitor clickMonitor = new ClickMonitor();
	public string cursorID = string.Empty;

	private UISprite sprite;
	private Camera uiCamera;
	private string toolTipText = string.Empty;

	public string ToolTipText
	{
		get
		{
			return toolTipText;
		}
		set
		{
			toolTipText = value;
			UICursorTooltip.ShowText(value);
		}
	}

	/// <summary>
	/// Needs this component's Awake to have run, since it uses the instance and its sprite.
	/// </summary>
	public static void set(string cursor)
	{
		instance.cursorID = cursor;
		instance.sprite.spriteName = cursor;
	}

	protected override void localAwake()
	{
		instance = this;
		sprite = GetComponent<UISprite>();
		base.localAwake();
	}

	public override void LocalStart()
	{
		base.LocalStart();
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	protected override void localUpdate()
	{
		base.localUpdate();
		transform.position = uiCamera.ScreenToWorldPoint(Input.mousePosition);
		clickMonitor.update(Time.deltaTime);
	}
}
