// FingerGestures replacement (not the FingerGestures plug-in): a component that turns the first
// touch into drag begin / move / end events.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
    public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);

    public static event FingerDragBeginEventHandler OnFingerDragBegin;
    public static event FingerDragMoveEventHandler OnFingerDragMove;
    public static event FingerDragEndEventHandler OnFingerDragEnd;

    bool _dragging;

    void Update()
    {
        if (Input.touchCount == 0) return;
        // Only the first touch is read and every event reports finger index 0 in this stub, unlike
        // the FingerGestures plug-in, which tracks each finger separately.
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Moved)
        {
            if (!_dragging && OnFingerDragBegin != null)
                OnFingerDragBegin(0, touch.position, new Vector2(touch.position.x - touch.deltaPosition.x, touch.position.y - touch.deltaPosition.y));
            _dragging = true;
            if (OnFingerDragMove != null) OnFingerDragMove(0, touch.position, touch.deltaPosition);
        }
        else if (touch.phase == TouchPhase.Ended && _dragging)
        {
            _dragging = false;
            if (OnFingerDragEnd != null) OnFingerDragEnd(0, touch.position);
        }
    }
}
