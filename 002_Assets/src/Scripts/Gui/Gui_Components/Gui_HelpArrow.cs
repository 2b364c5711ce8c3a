/*
 * Places a help arrow over a target object that may be drawn by a different camera than the
 * arrow's own. UpdatePosition projects the target's position through the target's camera to screen
 * space, converts that to clamped viewport coordinates and maps them back through the help camera.
 * Initialize sets the target and an offset added to the target's position (in its parent's space
 * when it has one). The arrow child is offset by radius along local x, projected through both
 * cameras unless isGui is set, and the whole object is then rotated by angle around z, so the
 * arrow circles the anchor point.
 */
using UnityEngine;

public class Gui_HelpArrow : MonoBehaviour
{
	public GameObject arrowObject;
	private Camera m_helpCam;
	private GameObject mTarget;
	private bool mStarted;
	private bool mIsGui = false;
	private Vector3 mOffset = Vector3.zero;
	private Vector3 mArrowOffset = Vector3.zero;
	private Quaternion mRotation = Quaternion.identity;

    public GameObject Target
    {
        get { return mTarget; }
        set { mTarget = value; }
    }

	// Use this for initialization
	void Start () {
		m_helpCam = NGUITools.FindCameraForLayer(gameObject.layer);
		mStarted = true;
	}

	public void Initialize(GameObject target, float angle, float radius, Vector3 offset, bool isGui = false)
	{
		NGUITools.SetActive(this.gameObject, true);
	
		Vector3 tempOffset = Vector3.zero;
		tempOffset.x = radius;
		mArrowOffset = tempOffset;

		mIsGui = isGui;
		mRotation = Quaternion.Euler(new Vector3(0,0,angle));

		mTarget = target;
		mOffset = offset;
		
		// Initialize can run before Unity calls Start; without this the help camera would be unset
		// and UpdatePosition would do nothing.
		if (!mStarted)
		{
			Start();
		}

		UpdatePosition();
	}

	public void UpdatePosition(){
		if(mStarted && mTarget != null){
			transform.localRotation = Quaternion.identity;

			float depth = transform.localPosition.z;
			
			Camera cam = NGUITools.FindCameraForLayer(mTarget.layer);
	
			Vector3 pos;
			if (mTarget.transform.parent == null)
			{
				pos = mTarget.transform.position;
				pos += mOffset;
			}else{
				pos = mTarget.transform.parent.TransformPoint(mTarget.transform.localPosition + mOffset);
			}
			
			pos = cam.WorldToScreenPoint(pos);
	
			// Convert to relative screen coordinates
			pos.x = Mathf.Clamp01(pos.x / Screen.width);
			pos.y = Mathf.Clamp01(pos.y / Screen.height);
			
			pos = m_helpCam.ViewportToWorldPoint(pos);
			transform.position = pos;
			
			pos = transform.localPosition;
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
			pos.z = depth;
			transform.localPosition = pos;

            if (!mIsGui)
            {
                float arDepth = arrowObject.transform.localPosition.z;
                if (mTarget.transform.parent == null)
                {
                    pos = cam.WorldToViewportPoint(mArrowOffset);
                }
                else
                {
                    pos = cam.WorldToViewportPoint(mTarget.transform.parent.TransformPoint(mArrowOffset) - mTarget.transform.parent.position);
                }
                pos = m_helpCam.ViewportToWorldPoint(pos);
                pos = m_helpCam.transform.InverseTransformPoint(pos);
                // Only the horizontal part of the projected offset is kept, and the rotation
                // applied at the end turns it toward angle.
                pos.y = 0;
                pos.z = arDepth;
                arrowObject.transform.localPosition = pos;
            } else
            {
                arrowObject.transform.localPosition = mArrowOffset;
            } 

			transform.localRotation = mRotation;
		}
	}
}
