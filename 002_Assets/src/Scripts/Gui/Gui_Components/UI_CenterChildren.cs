using UnityEngine;

/// <summary>
/// Add this script to any UIPanel that you want to center its children automatically.  You may want to use it with UIAnchor in some scenarios.
/// </summary>

[ExecuteInEditMode]
public class UI_CenterChildren : MonoBehaviour {

    /// <summary>
    /// None turns centering off entirely.
    /// </summary>
    public enum Direction { None, Horizontal, Vertical, Both };

	/// <summary>
	/// One-shot request, cleared after use; UIRewardsPanel sets it after a layout.
	/// </summary>
	public bool repositionNow;

	public Direction direction = Direction.Both;
	public bool everyFrame = true;

	void Start () {
        Recenter();
	}
	
	void Update () {
	
		// With everyFrame on, children are re-centered every frame, in the editor as well because
		// of ExecuteInEditMode.
		if (everyFrame) { Recenter(); }

		if (repositionNow) { 
			repositionNow = false;
			Recenter();
		}
	}

	/// <summary>
	/// Moves all children so that the center of their widget bounds lands on this transform's
	/// position. Both axes use the center measured before either move.
	/// </summary>
	void Recenter(){
		if (direction != Direction.None) {
						
			Vector3 objCenter = NGUIMath.CalculateAbsoluteWidgetBounds(transform).center;

			if (direction == Direction.Horizontal || direction == Direction.Both){
				float deltaX = transform.position.x - objCenter.x;
				foreach (Transform goChildren in transform) {
					goChildren.position += new Vector3(deltaX,0,0);
				}
			}
			
			if (direction == Direction.Vertical || direction == Direction.Both){
				float deltaY = transform.position.y - objCenter.y;
				foreach (Transform goChildren in transform){
					goChildren.position += new Vector3(0,deltaY,0);
				}
			}
		}
	}
}
