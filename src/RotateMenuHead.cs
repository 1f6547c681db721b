/*
 * Lets the player spin this menu object about its vertical axis by dragging a finger or the mouse,
 * but only while the shared options flag allows it. Once the object's yaw comes within 90 degrees
 * of zero, the tutorial prompt is destroyed.
 */
using UnityEngine;

public class RotateMenuHead : MonoBehaviour
{
    [SerializeField]
    private float rotateSpeed;

    [SerializeField]
    private GameObject menuTutorial;

    [Header("Scriptable Objects")]
    [SerializeField]
    private OptionsValue optionsValue;

    private void Start()
    {
        // Rotation is turned back on at each start, whatever value the shared asset held before.
        optionsValue.canRotate = true;
    }

    private void Update()
    {
        if (optionsValue.canRotate)
        {
            if(Input.touchCount>0)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Moved)
                {
                    // Negated horizontal finger movement, scaled by frame time and rotateSpeed,
                    // turns the object about Y.
                    transform.Rotate(0f, -touch.deltaPosition.x * Time.deltaTime * rotateSpeed, 0f);
                }

            }

            if (menuTutorial)
            {
                // eulerAngles.y lies in [0, 360), so this tests for a yaw within 90 degrees on
                // either side of zero.
                if (transform.eulerAngles.y < 90 || transform.eulerAngles.y > 270) Destroy(menuTutorial);
            }
        }

    }

    private void OnMouseDrag()
    {
        if(optionsValue.canRotate)
        {
            float rotX = Input.GetAxis("Mouse X") * rotateSpeed;
            transform.Rotate(Vector3.down, rotX);
        }
    }
}
