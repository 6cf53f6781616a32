/*
 * Turns pointer events on a UI element into camera dragging. OnPointerDown records the start
 * position and tells the StageCamera and the parent's UIButton that dragging has begun.
 * OnPointerDrag passes the scaled offset from that start, and OnPointerUp ends both. All three do
 * nothing when the main camera has no StageCamera.
 */
using UnityEngine;
using Beltelio.ObteBex.TimeAdventure;

public class UICameraController : MonoBehaviour
{
    private StageCamera stageCamera;
    private UIButton uiButton;

    private Vector3 startPos;

    private void Awake()
    {
        stageCamera = Camera.main.GetComponent<StageCamera>();

        Transform parent = transform.parent;
        if (parent != null)
        {
            // Without a UIButton on the parent, dragging still moves the camera, but time controls
            // are not blocked during the drag.
            uiButton = parent.GetComponent<UIButton>();
        }
    }

    public void OnPointerDown()
    {
        if (stageCamera == null)
        {
            return;
        }

        startPos = Input.mousePosition;
        stageCamera.SetDragging(true);

        if (uiButton != null)
        {
            uiButton.OnCameraMovingStart();
        }
    }
    public void OnPointerUp()
    {
        if (stageCamera == null)
        {
            return;
        }

        stageCamera.SetDragging(false);

        if (uiButton != null)
        {
            uiButton.OnCameraMovingEnd();
        }
    }
    public void OnPointerDrag()
    {
        if (stageCamera == null)
        {
            return;
        }

        // The offset is measured from the press point, not from the previous frame, and scaled by
        // 0.01. Dragging 200 px to the right gives (-2, 0, 0), opposite to the pointer's motion.
        Vector3 diff = (startPos - Input.mousePosition) * 0.01f;
        stageCamera.UpdateDraggingPosition(diff);
    }
}
