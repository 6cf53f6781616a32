/*
 * Turns a UI element like a dial by following the mouse. While the left button is held, Update
 * tracks the pointer's angle around the transform from frame to frame. The OnMouseDown,
 * OnMouseDrag and OnMouseUp handlers share isDragging and touchStart and add their own rotation,
 * driven by drag distance.
 */
using UnityEngine;

/// <summary>
/// UI wheel.
/// </summary>
public class UIWheel : MonoBehaviour {
    private RectTransform rect;
    private Vector3 touchStart;
    private float angleStart;
    private bool isDragging;

	void Awake () {
		rect = GetComponent<RectTransform>();
        isDragging = false;
	}

    void Update()
    {
        bool isClick = Input.GetMouseButton(0);
        Vector3 touchPoint = Vector3.zero;
        float angle = 0.0f;
        if (isClick)
        {
            touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Atan2 gives the pointer's angle in radians about the wheel's centre, from -π to π.
            angle = Mathf.Atan2(touchPoint.y - transform.position.y, touchPoint.x - transform.position.x);
        }
        // The first frame of a press stores the starting angle. Later frames rotate by the change
        // since the frame before, in degrees.
        if (!isDragging && isClick)
        {
            touchStart = touchPoint;
            angleStart = angle;
            isDragging = true;
        }
        else if (isDragging)
        {
            if (isClick)
            {
                // Example: an angle moving from 0.1 to 0.3 radians rotates the wheel about 11.5
                // degrees around z.
                transform.Rotate(new Vector3(0.0f, 0.0f, (angle - angleStart) * Mathf.Rad2Deg));
                angleStart = angle;
            }
            else
            {
                isDragging = false;
            }
        }
    }

	void FixedUpdate () {
        
	}

    void OnMouseDown()
    {
        isDragging = true;
        touchStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Debug.Log("down");
    }

    void OnMouseDrag()
    {
        Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector3 offset = touch - touchStart;

        // Dragging left of the press point makes the distance negative, so the wheel turns the
        // other way.
        int direct = (offset.x < 0 ? -1 : 1);

        float distance = Vector3.Distance(touchStart, touch) * direct;

        Quaternion add = rect.rotation * Quaternion.Euler(0f, 0f, distance * Time.deltaTime / Time.timeScale * Mathf.Rad2Deg);

        rect.rotation = add;

        Debug.Log("drag");
    }

    void OnMouseUp()
    {
        isDragging = false;
        Debug.Log("up");
    }
}
