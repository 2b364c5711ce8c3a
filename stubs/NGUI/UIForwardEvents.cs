// Stand-in for NGUI's UIForwardEvents: the library can't be had here; it passes the chosen events on to its target.
using UnityEngine;

public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onHover;
	public bool onPress;
	public bool onClick;
	public bool onDoubleClick;
	public bool onSelect;
	public bool onDrag;
	public bool onDrop;
	public bool onSubmit;

	void Forward(bool wanted, string funcName, object value)
	{
		if (wanted && target != null)
		{
			target.SendMessage(funcName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnHover(bool isOver)
	{
		Forward(onHover, "OnHover", isOver);
	}

	void OnPress(bool pressed)
	{
		Forward(onPress, "OnPress", pressed);
	}

	void OnClick()
	{
		Forward(onClick, "OnClick", null);
	}

	void OnDoubleClick()
	{
		Forward(onDoubleClick, "OnDoubleClick", null);
	}

	void OnSelect(bool selected)
	{
		Forward(onSelect, "OnSelect", selected);
	}

	void OnDrag(Vector2 delta)
	{
		Forward(onDrag, "OnDrag", delta);
	}

	void OnDrop(GameObject go)
	{
		Forward(onDrop, "OnDrop", go);
	}

	void OnSubmit()
	{
		Forward(onSubmit, "OnSubmit", null);
	}
}
