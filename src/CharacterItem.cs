/*
 * Clickable character tile that stores an ID, an icon and a lock state, reports clicks with its
 * ID, and animates between a small and a large size. SizeUp and SizeDown each stop any running
 * animation. They then start two coroutines at once: one eases the content container's size and
 * one fades the glow. Both use the same curve and duration.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class CharacterItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    private GameObject lockContainer;
    [SerializeField]
    private RectTransform contentContainer;
    [SerializeField]
    private Vector2 minSize;
    [SerializeField]
    private Vector2 maxSize;
    [SerializeField]
    private float duration;
    [SerializeField]
    private AnimationCurve curve;
    [SerializeField]
    private CanvasGroup glow;

    private string characterID;
    private RectTransform rectTransform;
    /// <summary>
    /// Starts with an empty handler, so a click before any SetCallback call is still safe. The
    /// handler receives the stored ID, which is null if SetID was never called.
    /// </summary>
    private event System.Action<string> onClick = (string characterID) => { };

    private void Awake()
    {
        this.rectTransform = this.GetComponent<RectTransform>();
    }

    public void SetID(string characterID)
    {
        this.characterID = characterID;
    }
    
    public string GetID()
    {
        return this.characterID;
    }

    public void SetIcon(Sprite icon)
    {
        this.icon.sprite = icon;
    }

    public void SetCallback(System.Action<string> callback)
    {
        // Adds rather than replaces, so calling this twice makes one click fire both callbacks.
        this.onClick += callback;
    }

    public void SizeUp()
    {
        // Stopping first lets a new size change take over mid-animation, starting from the current
        // size rather than fighting a running routine.
        this.StopAllCoroutines();

        var size = this.SizeRoutine(this.maxSize);
        this.StartCoroutine(size);

        var alpha = this.AlphaRoutine(1f);
        this.StartCoroutine(alpha);
    }

    public void SizeDown()
    {
        this.StopAllCoroutines();

        var size = this.SizeRoutine(this.minSize);
        this.StartCoroutine(size);

        var alpha = this.AlphaRoutine(0f);
        this.StartCoroutine(alpha);
    }

    public void SetLockActive(bool value)
    {
        this.lockContainer.SetActive(value);
    }

    public void SetSize(Vector2 size)
    {
        // Sets the item's own RectTransform, not the content container that SizeRoutine animates.
        this.rectTransform.sizeDelta = size;
    }

    private IEnumerator SizeRoutine(Vector2 to)
    {
        var from = this.contentContainer.sizeDelta;
        var delta = to - from;

        var value = 0f;
        while (value < 1f)
        {
            value += Time.deltaTime / this.duration;
            var lerp = this.curve.Evaluate(value);
            var size = from + delta * lerp;
            this.contentContainer.sizeDelta = size;

            yield return null;
        }
    }

    private IEnumerator AlphaRoutine(float to)
    {
        var from = this.glow.alpha;

        var value = 0f;
        while (value < 1f)
        {
            value += Time.deltaTime / this.duration;
            var lerp = this.curve.Evaluate(value);
            var alpha = Mathf.Lerp(from, to, lerp);
            this.glow.alpha = alpha;

            yield return null;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        this.onClick(this.characterID);
    }
}
