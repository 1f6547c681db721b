/*
 * Shows a trail renderer only while a finger moves or the left mouse button is held. Meanwhile, it
 * moves this object to the point where the pointer's camera ray meets a camera-facing plane
 * through the object's current position.
 */
using UnityEngine;

public class TrailScreen : MonoBehaviour
{
    void Start()
    {
        gameObject.GetComponent<TrailRenderer>().enabled = false;
    }

    private void Update()
    {
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) || Input.GetMouseButton(0))
        {
            gameObject.GetComponent<TrailRenderer>().enabled = true;

            // The plane faces the camera and passes through the object, so the object moves
            // without changing its depth along the camera axis.
            Plane plane = new Plane(Camera.main.transform.forward * -1, transform.position);
            Ray cameraRay = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.y));
            float rayLength;

            if (plane.Raycast(cameraRay, out rayLength))
            {
                transform.position = cameraRay.GetPoint(rayLength);
            }
        }

        else
        {
            gameObject.GetComponent<TrailRenderer>().enabled = false;
        }
    }
}
