/*
 * Snaps a horizontal ScrollRect to evenly spaced child positions and reports the nearest index
 * whenever it changes. Slot i sits at normalized position i times 1/(count-1). Starting a drag
 * stops any running snap. Releasing, adding or removing an item starts a coroutine that may first
 * wait out inertia, then eases to the nearest slot over the set duration. onCenter fires on index
 * changes during dragging and during inertia.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(ScrollRect))]
public class ScrollView : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Serializable]
    public class CenterEvent : UnityEvent<int>
    {
    }

    private void Awake()
    {
        this.scrollRect = base.GetComponent<ScrollRect>();
        int count = this.GetCount();
        // With no children there is no slot to snap to, so centering is skipped.
        if (count > 0)
        {
            this.Center();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stops any centering or inertia coroutine and the rect's own movement, so the drag takes
        // over at once.
        base.StopAllCoroutines();
        this.scrollRect.StopMovement();
    }

    public void OnDrag(PointerEventData eventData)
    {
        int index = this.GetIndex();
        if (index != this.index)
        {
            this.index = index;
            this.onCenter.Invoke(index);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        this.Center();
    }

    public void AddItem(GameObject item)
    {
        item.transform.SetParent(this.scrollRect.content, false);
        this.Center();
    }

    public void AddItem(MonoBehaviour item)
    {
        item.transform.SetParent(this.scrollRect.content, false);
        this.Center();
    }

    /// <summary>
    /// Removes the child at the current index. It is detached first so childCount drops
    /// immediately, since Destroy only takes effect at the end of the frame and Center reads the
    /// count.
    /// </summary>
    public void RemoveItem()
    {
        int index = this.GetIndex();
        Transform child = this.scrollRect.content.GetChild(index);
        GameObject gameObject = child.gameObject;
        child.SetParent(null);
        UnityEngine.Object.Destroy(gameObject);
        this.Center();
    }

    private int GetCount()
    {
        return this.scrollRect.content.childCount;
    }

    /// <summary>
    /// For example, five children give a step of 0.25, and a position of 0.6 gives 2.4, which
    /// rounds to index 2.
    /// </summary>
    private int GetIndex()
    {
        float step = this.GetStep();
        float position = this.GetPosition();
        return Mathf.RoundToInt(position / step);
    }

    /// <summary>
    /// With one child this divides by zero and gives infinity, so GetIndex yields 0.
    /// </summary>
    private float GetStep()
    {
        int count = this.GetCount();
        return 1f / (count - 1);
    }

    private float GetPosition()
    {
        return this.scrollRect.horizontalNormalizedPosition;
    }

    private void SetPosition(float value)
    {
        this.scrollRect.horizontalNormalizedPosition = value;
    }

    private void Center()
    {
        base.StopAllCoroutines();
        IEnumerator routine = this.CenterRoutine();
        base.StartCoroutine(routine);
    }

    private IEnumerator CenterRoutine()
    {
        if (this.inertia)
        {
            IEnumerator routine = this.InertiaRoutine();
            yield return base.StartCoroutine(routine);
        }
        int index = this.GetIndex();
        float step = this.GetStep();
        float from = this.GetPosition();
        // Index 0 maps straight to 0. This avoids 0 times an infinite step with a single child,
        // which would give NaN.
        float to = (index > 0) ? index * step : 0f;
        float delta = to - from;
        float value = 0f;
        // value grows by frame time divided by duration, so the ease ends after about duration
        // seconds. The last frame may evaluate the curve slightly past 1.
        while (value < 1f)
        {
            value += Time.deltaTime / this.duration;
            float position = from + delta * this.curve.Evaluate(value);
            this.SetPosition(position);
            yield return null;
        }
        yield break;
    }

    private IEnumerator InertiaRoutine()
    {
        // Runs while the rect coasts faster than the threshold, reporting index changes the same
        // way OnDrag does.
        while (this.scrollRect.velocity.magnitude > this.threshold)
        {
            int index = this.GetIndex();
            if (index != this.index)
            {
                this.index = index;
                this.onCenter.Invoke(index);
            }
            yield return null;
        }
        yield break;
    }

    [SerializeField]
    private float threshold;

    [SerializeField]
    private float duration;

    [SerializeField]
    private bool inertia;

    [SerializeField]
    private ScrollView.CenterEvent onCenter;

    [SerializeField]
    private AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    private ScrollRect scrollRect;

    /// <summary>
    /// The last index reported through onCenter. It starts at 0, so nothing fires until the index
    /// first moves away from 0.
    /// </summary>
    private int index;
}
