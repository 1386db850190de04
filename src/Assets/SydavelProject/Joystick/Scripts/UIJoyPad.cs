/*
 * An on-screen joystick that moves its RectTransform with the pointer, limited to radius, and
 * raises onMovie with the offset divided by radius on each axis. On release it can go back to zero
 * at once or ease back in Update; onBegin fires on press, and onEnd fires on release or, when
 * easing back, when it arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIJoyPad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public  bool autoback;
    public  float radius = 75;
    public  bool smoothback = true;
    public  float smoothSpeed = 0.2f;

    public delegate void UIJoyPadOnBeginEventHandler();
    public delegate void UIJoyPadOnMovieEventHandler(Vector2 value);
    public delegate void UIJoyPadOnEndEventHandler();

    public event UIJoyPadOnMovieEventHandler onMovie;
    public event UIJoyPadOnBeginEventHandler onBegin;
    public event UIJoyPadOnEndEventHandler onEnd;

    public bool horizontal = true;
    public bool vertical = true;

    private bool smoothGo;

    /// <summary>
    /// Fetched in Awake; every pointer handler and Update depend on it.
    /// </summary>
    private RectTransform rect;
    /// <summary>
    /// The knob's position when pressed, so a drag continues from where it was left when autoback
    /// is off.
    /// </summary>
    private Vector2 offset;
    private bool down;
    private Vector2 velocity;
    private Vector2 target;

    public void OnDrag(PointerEventData eventData)
    {
        // Drag distance since the press, added to the starting position.
        Vector2 value = offset + eventData.position - eventData.pressPosition;

        if (value.sqrMagnitude > (radius * radius))
        {
            // Clamps to the circle: radius 75 and a drag of (60, 80), length 100, become (45, 60).
            value = value.normalized * radius;
        }

        // Axes are zeroed after the clamp, so with horizontal off (45, 60) becomes (0, 60) and
        // reports 0.8 rather than 1.
        if (!horizontal) value.x = 0;
        if (!vertical) value.y = 0;

        rect.anchoredPosition = value;

        // Divides each axis by radius, so each reported value stays within -1 to 1, e.g. (45, 60)
        // reports (0.6, 0.8).
        Vector2 v = new Vector2(value.x / radius, value.y / radius);

        if (onMovie != null)
        {
            onMovie(v);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        down = true;
        offset = rect.anchoredPosition;

        if (onBegin != null)
        {
            onBegin();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        down = false;

        if (autoback)
        {
            if (smoothback)
            {
                // Only flags the return; Update does the easing and raises onEnd when it is done.
                smoothGo = true;
            }
            else
            {
                rect.anchoredPosition = Vector2.zero;

                if (onMovie != null)
                {
                    onMovie(Vector2.zero);
                }
            }
        }

        // onEnd fires here unless a smooth return is pending, in which case Update raises it on
        // arrival.
        if (!autoback || !smoothback)
        {
            if (onEnd != null)
            {
                onEnd();
            }
        }
    }

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        // The point the knob eases back to.
        target = Vector2.zero;
    }

    void Update()
    {
        // A new press sets down, which pauses the easing; smoothGo stays set, so easing resumes
        // after the next release.
        if (!down && autoback)
        {
            if (smoothback && smoothGo)
            {
                // Eases toward zero over about smoothSpeed seconds and reports each frame's
                // position, so listeners see the input fade out.
                rect.anchoredPosition = Vector2.SmoothDamp(rect.anchoredPosition, target, ref velocity, smoothSpeed);

                Vector2 v = new Vector2(rect.anchoredPosition.x / radius, rect.anchoredPosition.y / radius);
                if (onMovie != null)
                {
                    onMovie(v);
                }

                // SmoothDamp only approaches its target, so within 0.01 the knob is snapped to it,
                // easing stops and onEnd is raised.
                if (Vector2.Distance(rect.anchoredPosition, target) < 0.01f)
                {
                    rect.anchoredPosition = target;
                    smoothGo = false;

                    if (onEnd != null)
                    {
                        onEnd();
                    }
                }
            }
        }
    }
}
