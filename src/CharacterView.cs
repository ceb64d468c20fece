/*
 * Animates a flying character made of a trail, a sledge and an animal, each bobbing up and down
 * along a shared curve. The setters supply speed, height range, angle range and the track curve.
 * They must be called before StartFly, because FlyRoutine reads them when it begins. Each frame
 * the routine advances one progress value and samples the curve at a separate offset for each
 * part, so the parts follow the same motion slightly out of step. Gift fires an animator trigger,
 * and GetGiftMount gives the world point where gifts appear.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(RectTransform))]
public class CharacterView : MonoBehaviour
{
    [Header("Gift")]
    [SerializeField]
    private RectTransform giftMount;

    [Header("Trail")]
    [SerializeField]
    private RectTransform trail;
    [SerializeField, Range(0f, 1f)]
    private float trailOffset;

    [Header("Sledge")]
    [SerializeField]
    private RectTransform sledge;
    [SerializeField, Range(0f, 1f)]
    private float sledgeOffset;

    [Header("Animal")]
    [SerializeField]
    private RectTransform animal;
    [SerializeField, Range(0f, 1f)]
    private float animalOffset;

    /// <summary>
    /// value is the track progress a flight starts from. rotationOffset shifts each part's angle
    /// sample further along the curve than its height sample, so its tilt leads or trails its
    /// height.
    /// </summary>
    [Header("Rotation")]
    [SerializeField, Range(0f, 1f)]
    private float value;
    [SerializeField, Range(0f, 1f)]
    private float rotationOffset;

    private float speed;
    private float minHeight;
    private float maxHeight;
    private float minAngle;
    private float maxAngle;
    private AnimationCurve track;
    private Animator animator;
    private IEnumerator routine;

    public void Gift()
    {
        this.animator.SetTrigger("Gift");
    }

    public void StartFly()
    {
        this.routine = this.FlyRoutine();
        this.StartCoroutine(this.routine);
    }

    public void StopFly()
    {
        // Stops only the routine started by the latest StartFly.
        if (this.routine != null)
        {
            this.StopCoroutine(this.routine);
        }
    }

    public Vector3 GetGiftMount()
    {
        var position = this.giftMount.position;
        return position;
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    public void SetHeight(float min, float max)
    {
        this.minHeight = min;
        this.maxHeight = max;
    }

    public void SetAngle(float min, float max)
    {
        this.minAngle = min;
        this.maxAngle = max;
    }

    public void SetTrack(AnimationCurve track)
    {
        this.track = track;
    }

    private void Awake()
    {
        this.animator = this.GetComponent<Animator>();
    }

    private IEnumerator FlyRoutine()
    {
        var delta = this.maxHeight - this.minHeight;
        // One unit of curve progress takes the height range divided by speed. For example, min
        // 100, max 300 and speed 50 give 4 seconds, so progress grows by 0.25 per second.
        var duration = delta / this.speed;

        var value = this.value;

        // Runs until StopFly. Progress keeps growing past 1, so what the parts do beyond the
        // curve's last key depends on the track's wrap mode.
        while (true)
        {
            value += Time.deltaTime / duration;

            var trailPosLerp = this.track.Evaluate(value + this.trailOffset);
            var sledgePosLerp = this.track.Evaluate(value + this.sledgeOffset);
            var animalPosLerp = this.track.Evaluate(value + this.animalOffset);
            var trailRotLerp = this.track.Evaluate(value + this.trailOffset + this.rotationOffset);
            var sledgeRotLerp = this.track.Evaluate(value + this.sledgeOffset + this.rotationOffset);
            var animalRotLerp = this.track.Evaluate(value + this.animalOffset + this.rotationOffset);

            var trailHeight = Mathf.Lerp(this.minHeight, this.maxHeight, trailPosLerp);
            var sledgeHeight = Mathf.Lerp(this.minHeight, this.maxHeight, sledgePosLerp);
            var animalHeight = Mathf.Lerp(this.minHeight, this.maxHeight, animalPosLerp);

            var trailAngle = Mathf.Lerp(this.minAngle, this.maxAngle, trailRotLerp);
            var sledgeAngle = Mathf.Lerp(this.minAngle, this.maxAngle, sledgeRotLerp);
            var animalAngle = Mathf.Lerp(this.minAngle, this.maxAngle, animalRotLerp);

            // Only the vertical anchored position is driven; x stays at 0.
            var trailPosition = new Vector3(0, trailHeight);
            var sledgePosition = new Vector3(0, sledgeHeight);
            var animalPosition = new Vector3(0, animalHeight);

            var trailRotation = new Vector3(0, 0, trailAngle);
            var sledgeRotation = new Vector3(0, 0, sledgeAngle);
            var animalRotation = new Vector3(0, 0, animalAngle);

            this.trail.anchoredPosition = trailPosition;
            this.sledge.anchoredPosition = sledgePosition;
            this.animal.anchoredPosition = animalPosition;

            this.trail.localEulerAngles = trailRotation;
            this.sledge.localEulerAngles = sledgeRotation;
            this.animal.localEulerAngles = animalRotation;

            yield return null;
        }
    }
}
