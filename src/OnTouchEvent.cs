/*
 * Forwards pointer presses, drags and releases from a Unity EventTrigger to an OnTouchCallBack.
 * Screen pixels are converted to positions centred on the screen in ScreenSizeSetting units.
 * Events pass only after touchOn and only up to _maxIngDownCount presses at once, and the recorded
 * pointer ids decide which drags and releases reach the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnTouchEvent : MonoBehaviour
{
    public bool isOnPointerDown = false;
    public bool isOnDrag = false;
    public bool isOnPointerUp = false;

    public OnTouchCallBack uOnTouchCallBackObject;
    EventTrigger _eventTrigger;

    bool _isTouchOn = false;

    int _ingDownCount = 0;
    int _maxIngDownCount = 1;
    HashSet<int> _ingDownIds = new HashSet<int>();      // pointer ids of the accepted presses

    /// <summary>
    /// The three public flags are read only here, so they must be set before Awake runs; an
    /// EventTrigger component is expected on the same GameObject.
    /// </summary>
    void Awake()
    {
        _eventTrigger = GetComponent<EventTrigger>();
        
        if (isOnPointerDown == true)
        {
            linkEventTrigger(_eventTrigger, EventTriggerType.PointerDown, pointerDown);
        }

        if (isOnDrag == true)
        {
            linkEventTrigger(_eventTrigger, EventTriggerType.Drag, drag);
        }

        if (isOnPointerUp == true)
        {
            linkEventTrigger(_eventTrigger, EventTriggerType.PointerUp, pointerUp);
        }
    }

    void linkEventTrigger(EventTrigger tEventTrigger, EventTriggerType tType, System.Action<BaseEventData> tAction)
    {
        EventTrigger.Entry uEntry = new EventTrigger.Entry();
        uEntry.eventID = tType;
        uEntry.callback = new EventTrigger.TriggerEvent();
        uEntry.callback.AddListener(tAction.Invoke);

        tEventTrigger.triggers.Add(uEntry);
    }

    public bool isTouchOn()
    {
        return _isTouchOn;
    }

    /// <summary>
    /// Resets the press count and the id set, which pointerUp cannot clear while touch is off
    /// because it returns early.
    /// </summary>
    public void touchOn()
    {
        _isTouchOn = true;
        _ingDownCount = 0;
        _ingDownIds.Clear();
    }
    
    public void touchOff()
    {
        _isTouchOn = false;
    }

    public void setMaxIngDownCount(int tMaxIngDownCount)
    {
        _maxIngDownCount = tMaxIngDownCount;
    }

    public void pointerDown(BaseEventData tEventData)
    {
        if (_isTouchOn == false || uOnTouchCallBackObject == null)
        {
            return;
        }

        // With the default limit of 1, a second finger pressed while the first is held is ignored,
        // and so are its drags and its release, since its id is never recorded.
        if (_ingDownCount >= _maxIngDownCount)
        {
            return;
        }

        PointerEventData uPointerData = (PointerEventData)tEventData;

        uOnTouchCallBackObject.onPointerDown(getTouchedPosition(uPointerData.position));

        _ingDownCount++;
        _ingDownIds.Add(uPointerData.pointerId);
    }

    public void drag(BaseEventData tEventData)
    {
        if (_isTouchOn == false || uOnTouchCallBackObject == null)
        {
            return;
        }

        // Drags are forwarded only for an accepted press that is still held.
        if (_ingDownIds.Contains(((PointerEventData)tEventData).pointerId) == false)
        {
            return;
        }

        PointerEventData uPointerData = (PointerEventData)tEventData;

        uOnTouchCallBackObject.onDrag(getTouchedPosition(uPointerData.position));
    }

    public void pointerUp(BaseEventData tEventData)
    {
        if (_isTouchOn == false || uOnTouchCallBackObject == null)
        {
            return;
        }

        // Remove returns false for a pointer whose press was never accepted, so its release
        // neither reaches the callback nor lowers the count.
        if (_ingDownIds.Remove(((PointerEventData)tEventData).pointerId) == false)
        {
            return;
        }

        PointerEventData uPointerData = (PointerEventData)tEventData;

        uOnTouchCallBackObject.onPointerUp(getTouchedPosition(uPointerData.position));

        _ingDownCount--;
    }

    Vector2 getTouchedPosition(Vector2 tPointerPosition)
    {
        Vector2 uResultPosition = new Vector2(tPointerPosition.x, tPointerPosition.y);

        // Scales pixels to ScreenSizeSetting.ScreenSize and then moves the origin to the centre.
        // With a size of (720, 1280) on a 1440×2560 screen, pixel (1440, 0) becomes (720, 0) and
        // then (360, -640).
        uResultPosition.x *= ScreenSizeSetting.ScreenSize.x / Screen.width;
        uResultPosition.y *= ScreenSizeSetting.ScreenSize.y / Screen.height;
        uResultPosition -= ScreenSizeSetting.ScreenSize / 2;

        return uResultPosition;
    }
}
