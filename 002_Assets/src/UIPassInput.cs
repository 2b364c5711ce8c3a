/*
 * Relays one chosen NGUI input event from this object to target. Each handler receives the event
 * message of the same name. It forwards that message with its argument through SendMessage only
 * when trigger names that event and this component is enabled; all other events are ignored.
 * DontRequireReceiver lets target lack a handler without an error, but target must be set by the
 * time a matching event arrives. UIButtonTooltip uses this on a child collider to pass OnTooltip
 * up to the button.
 */
using UnityEngine;

public class UIPassInput : MonoBehaviour
{
	public enum Trigger  {
		OnHover,
		OnPress,
		OnClick,
		OnDoubleClick,
		OnSelect,
		OnDrag,
		OnDrop,
		OnInput,
		OnTooltip,
		OnScroll,
		OnKey
	}
	public GameObject target;
	public Trigger trigger = Trigger.OnClick;

	private void OnHover(bool isOver) {
		// Unity delivers messages to disabled components as well, so enabled is checked here by
		// hand.
		if (enabled && trigger == Trigger.OnHover) target.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnPress(bool isPressed) {
		if (enabled && trigger == Trigger.OnPress) target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
	}

	private void OnClick() {
		if (enabled && trigger == Trigger.OnClick) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	private void OnDoubleClick() {
		if (enabled && trigger == Trigger.OnDoubleClick) target.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
	}

	private void OnSelect (bool selected) {
		if (enabled && trigger == Trigger.OnSelect) target.SendMessage("OnSelect", selected, SendMessageOptions.DontRequireReceiver);
	}

	private void OnDrag(Vector2 delta) {
		if (enabled && trigger == Trigger.OnDrag) target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	private void OnDrop(GameObject drag) {
		if (enabled && trigger == Trigger.OnDrop) target.SendMessage("OnDrop", drag, SendMessageOptions.DontRequireReceiver);
	}

	private void OnInput(string text) {
		if (enabled && trigger == Trigger.OnInput) target.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
	}

	private void OnTooltip(bool show) {
		if (enabled && trigger == Trigger.OnTooltip) target.SendMessage("OnTooltip", show, SendMessageOptions.DontRequireReceiver);
	}

	private void OnScroll(float delta) {
		if (enabled && trigger == Trigger.OnScroll) target.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
	}

	private void OnKey(KeyCode key) {
		if (enabled && trigger == Trigger.OnKey) target.SendMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);
	}
}
