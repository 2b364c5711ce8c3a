/*
 * Shows one line of dialogue in a window that sizes its frame to the text and places an optional
 * speaker header, portrait and continue button. NewDialogue normalizes and stores the text,
 * speaker and portrait, then enqueues the window in WindowQueue. Open applies the stored values
 * through setText and then sends the stored callback message. setText sets mBoxChanged, and
 * LateUpdate turns that into a single recenter request to any UI_CenterChildren on the same
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Add this script to a UISprite that has text and need to resize itself as the text is 
/// added or modified.  The widget will also kick off a UI_CenterChildren.reposition if required.
/// </summary>
public class Gui_DialogueBox : GuiWindow
{
    public float MinimumWidth = 128;

    public UILabel textLabel;
    public UISprite backgroundFill;
    public UISprite backgroundFrame;
	public UILabel nameLabel;
	public UISprite portraitSprite;
	public GameObject ContinueButton;
	public float ButtonOffset = 64;

	public GameObject GraphicsContainer;

    public GameObject Header;

    // we will use this to ensure the string block isn't positioned against the sides of the border. also helps with tweening.
    public Vector4 Padding;


	private string m_text = string.Empty;
	private string m_speakerName = string.Empty;
	private string m_portraitID = string.Empty;
	private Alignment m_portraitSide = Alignment.NONE;
	public override void LocalStart ()
    {
		base.LocalStart();
		mTrans = transform;
        mSize = mTrans.localScale;
    }

    public void NewDialogue(string text, string speakerName, string portraitID, Alignment portraitSide, string callback, GameObject callbackTarget)
    {
		m_text = text;
		m_speakerName = speakerName;
		m_portraitSide = portraitSide;
		// A portrait id other than "blank" is used as given. A null or empty one falls back to the
		// part of the profile's default portrait after its last "/", or to the whole string if it
		// has none, and "blank" hides the portrait.
		if(!string.IsNullOrEmpty(portraitID) && portraitID != "blank"){
			m_portraitID = portraitID;
		}else if (portraitID != "blank") {
			m_portraitID = myProfileManager.currentProfile.Default_portrait.Substring(myProfileManager.currentProfile.Default_portrait.LastIndexOf("/")+1);
		}else{
			m_portraitSide = Alignment.NONE;
			m_portraitID = string.Empty;
		}
		
		// A "blank" speaker clears the name, which also hides the Header in setText.
		if(speakerName == "blank"){
			m_speakerName = string.Empty;
		}

		CallOnOpen = callback;
		CallOnOpenTarget = callbackTarget;
		
		WindowQueue.Instance.Enqueue(this);
    }

    public void setText(string text, string speakerName, string portraitID, Alignment portraitSide)
    {
		Gui_Cursor.set(string.Empty);
        textLabel.text = text;
		
		if(nameLabel != null){
			nameLabel.text = speakerName;
		}

        if (Header != null)
        {
            NGUITools.SetActive(Header, !string.IsNullOrEmpty(speakerName));
        }

        if (backgroundFrame != null)
        {
            Transform frameTransform = backgroundFrame.transform;
            Transform textTransform = textLabel.transform;

            Vector3 textScale = textTransform.localScale;
            // get the bounds of the full string block.
            Vector2 textSize = textLabel.font.CalculatePrintedSize(textLabel.processedText, textLabel.supportEncoding, textLabel.symbolStyle);
            // calculate the size of the bounds after being scaled.
            mSize = new Vector3(textSize.x, textSize.y, 1f);
            // The box size is the printed text size scaled by the label's scale plus padding, with
            // x and z added to the width and y and w to the height. For example, 200 by 40 text at
            // scale 1 with padding of 10 on every side gives 220 by 60, and the width is then
            // raised to MinimumWidth if smaller.
            mSize.x *= textScale.x;
            mSize.y *= textScale.y;
            // add the padding to the size of the box.
            mSize.x += (Padding.x + Padding.z);
            mSize.y += (Padding.y + Padding.w);

            mSize.x = Mathf.Max(mSize.x, MinimumWidth);

			frameTransform.localScale = mSize;
			
			if (backgroundFill != null)
			{
				UIAtlas.Sprite frame = backgroundFill.GetAtlasSprite();

				// The fill is shrunk by the sprite's atlas padding, and because mSize now holds
				// the fill size, the continue button below is placed using that narrower width.
				mSize.x -= (frame.paddingLeft + frame.paddingRight);
			    mSize.y -= (frame.paddingTop + frame.paddingBottom);
	            backgroundFill.transform.localScale = mSize;
			}


			if(GraphicsContainer != null){
				// A right-side portrait mirrors the graphics by turning the container 180 degrees
				// about its up axis and puts the button on the positive side. Any other alignment
				// leaves the container unrotated and puts the button on the negative side.
				if(portraitSide == Alignment.RIGHT){
					if(ContinueButton != null){
						Vector3 pos = ContinueButton.transform.localPosition;

                        // Without a visible header the button moves to the box edge at half the
                        // width; otherwise it uses the fixed ButtonOffset.
                        if (Header != null && !NGUITools.GetActive(Header))
                        {
                            pos.x = mSize.x / 2.0f;
                        }
                        else
                        {
                            pos.x = ButtonOffset;
                        }

						ContinueButton.transform.localPosition = pos;
					}
					GraphicsContainer.transform.rotation = Quaternion.AngleAxis(180, GraphicsContainer.transform.up);
				}else{
					if(ContinueButton != null){
						Vector3 pos = ContinueButton.transform.localPosition;

                        if (Header != null && !NGUITools.GetActive(Header))
                        {
                            pos.x = mSize.x / -2.0f;
                        }
                        else
                        {
                            pos.x = -ButtonOffset;
                        }

						ContinueButton.transform.localPosition = pos;
					}
					GraphicsContainer.transform.rotation = Quaternion.AngleAxis(0, GraphicsContainer.transform.up);
				}
			}

			if(portraitSprite != null){
				if(portraitSide == Alignment.NONE){
					NGUITools.SetActive(portraitSprite.transform.parent.gameObject, false);
				}else{
				    NGUITools.SetActive(portraitSprite.transform.parent.gameObject, true);
					
					portraitSprite.spriteName = portraitID;

					Vector3 pos = portraitSprite.transform.localPosition;
					if(portraitSide == Alignment.RIGHT){
						pos.z = 1;
					}else{
						pos.z = -1;
					}
					portraitSprite.transform.localPosition = pos;
				}
			}
        }

        this.mBoxChanged = true;
    }

    private void LateUpdate()
    {
        if (mBoxChanged)
        {
            UI_CenterChildren centerChildren = this.GetComponent<UI_CenterChildren>();

            if (centerChildren != null)
            {
                centerChildren.repositionNow = true;
            }

            mBoxChanged = false;
        }
    }

    public override void Open()
    {
		NGUITools.SetActive(this.gameObject, true);
		
		// The values applied here are the ones stored by the last NewDialogue call.
		setText(m_text, m_speakerName, m_portraitID, m_portraitSide);

		if (CallOnOpenTarget != null)
		{
			CallOnOpenTarget.SendMessage(CallOnOpen);
		}
		
		if (OnOpen != null)
        {
            OnOpen(this);
        }
    }
	
	public override void Close(){
		// OnClose runs while the window is still active.
		if (OnClose != null)
        {
            OnClose(this);
        }

        NGUITools.SetActive(this.gameObject, false);
	}
	
	public override void Enqueue(Dictionary<string, string> parameters)
	{
			
	}
		
	
	private Transform mTrans;
	/// <summary>
	/// Starts as the object's own scale in LocalStart and is overwritten by each setText call that
	/// has a frame.
	/// </summary>
	private Vector3 mSize;
	private bool mBoxChanged;
	private GameObject CallOnOpenTarget;
	private string CallOnOpen;
}
