/*
 * Lets the player drag this object sideways with one finger. A drag that begins on this object's
 * collider, picked by a ray from SecondCamera, binds that finger's index. Later moves of the same
 * finger shift the local x by the distance travelled since the previous move. Handlers are
 * attached on enable and removed on disable; DenyLeftDrag and DenyRightDrag block a direction, and
 * y and z never change.
 */
using UnityEngine;

public class GesturesController : MonoBehaviour
{
    /// <summary>
    /// -1 means no finger is bound, so move and end events from every finger are ignored.
    /// </summary>
    int dragFingerIndex = -1;

    // Use this for initialization
	void Start () {

    }

    void OnEnable()
    {
        Debug.Log("Registering finger gesture events from C# script");

        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
    }

    public UICamera SecondCamera;

    float fingerStartPos;

    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        GameObject obj = PickObject(startPos);

        // Only this exact GameObject starts a drag; a hit on a child's collider does not.
        if(obj == this.transform.gameObject)
        {
            // Only the dragging finger's position is recorded, so another touch leaves it alone.
            fingerStartPos = startPos.x;
            dragFingerIndex = fingerIndex;
        }
    }

    public bool DenyLeftDrag = false;
    public bool DenyRightDrag = false;

    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (fingerIndex == dragFingerIndex)
        {
            // Screen pixels are added straight to local x: a finger moving from 300 to 312 adds
            // 12.
            float moveDelta = fingerPos.x - fingerStartPos;
            // Resetting the reference each move makes every event add only its own step, not the
            // total since the drag began.
            fingerStartPos = fingerPos.x;

            // DenyLeftDrag blocks movement to the left (negative delta), and DenyRightDrag blocks
            // movement to the right.
            if(!DenyRightDrag && moveDelta > 0)
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x + moveDelta,
                                                           this.transform.localPosition.y,
                                                           this.transform.localPosition.z);
            }

            if(!DenyLeftDrag && moveDelta < 0)
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x + moveDelta,
                                                           this.transform.localPosition.y,
                                                           this.transform.localPosition.z);
            }
        }
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (fingerIndex == dragFingerIndex)
        {
            // Only the bound finger's release frees the drag.
            dragFingerIndex = -1;
        }
    }

    public GameObject PickObject(Vector2 screenPos)
    {
        Ray ray = this.SecondCamera.GetComponent<Camera>().ScreenPointToRay(screenPos);
        RaycastHit hit;
        // With no distance limit the nearest collider on any layer is returned.
        if(Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }
        else
        {
            return null;
        }
    }

    public Vector3 GetWorldPos(Vector2 screenPos)
    {
        Ray ray = this.SecondCamera.GetComponent<Camera>().ScreenPointToRay(screenPos);

        // Finds where the ray meets the z=0 plane: an origin at z=-10 with direction z=1 gives a
        // depth of 10.
        float planeDepth = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(planeDepth);
    }
}
