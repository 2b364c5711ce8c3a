using UnityEngine;

[RequireComponent(typeof(Main))]
public class CameraGestures : MonoBehaviour
{
    private Main m_main;

    void Start()
    {
        m_main = GetComponent<Main>();
    }

    /// <summary>
    /// A pinch counts only with exactly two touches that both moved this frame. The difference is
    /// positive when the fingers spread. For example, 10 px wider at a 0.02 s frame gives 0.4.
    /// </summary>
    void Update()
    {
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            if (touchZero.phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                // This reads index 0 again, the same touch as touchZero.
                Touch touchOne = Input.GetTouch(0);
                Touch touchTwo = Input.GetTouch(1);

                // Find the vector between the touches in this and in the previous frame.
                Vector2 touchDelta = touchOne.position - touchTwo.position;
                Vector2 touchPrevDelta = touchOne.position - touchOne.deltaPosition -
                                          (touchTwo.position - touchTwo.deltaPosition);

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float touchDeltaMag = touchDelta.magnitude;
                float prevTouchDeltaMag = touchPrevDelta.magnitude;

                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;

                m_main.Pinching = true;

                // Pinch to zoom.
                m_main.OnPinch((deltaMagnitudeDiff) * Time.deltaTime * 2f);
            }
        }

        // Pinching stays set while two fingers rest and clears once fewer than two remain.
        if (m_main.Pinching && Input.touchCount < 2)
        {
            m_main.Pinching = false;
        }
    }
}
