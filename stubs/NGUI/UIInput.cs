// Stand-in for NGUI's UIInput: the library can't be had here; while selected it takes the typed characters into its label and submits on Enter.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string caratChar = "|";
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText = "";
	string mShown;

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (!value && UICamera.selectedObject == gameObject)
			{
				UICamera.selectedObject = null;
			}
			else if (value)
			{
				UICamera.selectedObject = gameObject;
			}
		}
	}

	void Init()
	{
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>();
		}
	}

	void Awake()
	{
		Adopt();
	}

	void Adopt()
	{
		Init();
		if (label != null && label.text != mShown)
		{
			mText = label.text;
			if (caratChar.Length > 0 && mText.EndsWith(caratChar))
			{
				mText = mText.Substring(0, mText.Length - caratChar.Length);
			}
		}
	}

	void OnSelect(bool isSelected)
	{
		Adopt();
		UpdateLabel();
	}

	void UpdateLabel()
	{
		Init();
		if (label != null)
		{
			label.text = selected ? mText + caratChar : mText;
			mShown = label.text;
		}
	}

	void Update()
	{
		Adopt();
		if (!selected || string.IsNullOrEmpty(Input.inputString))
		{
			return;
		}
		foreach (char c in Input.inputString)
		{
			if (c == '\b')
			{
				if (mText.Length > 0)
				{
					mText = mText.Substring(0, mText.Length - 1);
				}
			}
			else if (c == '\r' || c == '\n')
			{
				UpdateLabel();
				Submit();
				return;
			}
			else if (c >= ' ')
			{
				// There is no length limit or validation here, whereas NGUI's UIInput stops at
				// maxChars and runs its validator.
				mText += c;
			}
		}
		UpdateLabel();
	}

	void Submit()
	{
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName))
		{
			receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		}
		selected = false;
	}
}
