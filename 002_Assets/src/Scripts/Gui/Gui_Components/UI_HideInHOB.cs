/*
 * Plays a tween forward to hide this object while hiding applies and plays it backward to show the
 * object again. Hiding applies in a scene whose name contains "rhog_" when hideWhenInScene is set,
 * and otherwise while Service_RHog is active. The visible flag makes Update react only to changes,
 * and Update does nothing while Game.current is null.
 */
using UnityEngine;



public class UI_HideInHOB : MonoBehaviour
{
    public UITweener tweenTarget;
    public bool hideWhenInScene;
    public bool disableChildrenWhenHidden = true;

    private Service_RHog rhog = Service.get<Service_RHog>();
    private bool visible = true;

    private void Awake()
    {
        if (tweenTarget == null)
        {
            tweenTarget = GetComponent<UITweener>();
        }
    }

    public bool shouldHide
    {
        get
        {
            if (hideWhenInScene)
            {
                return Game.current.currentScene != null && Game.current.currentScene.name.Contains("rhog_");
            }

            return rhog.isActive;
        }
    }

    private void Update()
    {
        if (Game.current == null) return;

        if (shouldHide && visible)
        {
            playTween(true);
            visible = false;
        }
        if (!shouldHide && !visible)
        {
            playTween(false);
            visible = true;
        }
    }

    private void playTween(bool forward)
    {
        if (tweenTarget != null)
        {
            // When hiding with disableChildrenWhenHidden set, tweenOutComplete deactivates the
            // children once the tween finishes. Showing reactivates them first and clears the
            // callback, so the reverse tween does not disable them.
            if (disableChildrenWhenHidden && forward)
            {
                tweenTarget.eventReceiver = gameObject;
                tweenTarget.callWhenFinished = "tweenOutComplete";
            }
            else
            {
                NGUITools.SetActiveChildren(gameObject, true);

                tweenTarget.eventReceiver = null;
                tweenTarget.callWhenFinished = string.Empty;
            }

            tweenTarget.Play(forward);
        }
    }

    private void tweenOutComplete()
    {
        NGUITools.SetActiveChildren(gameObject, false);
    }
}
