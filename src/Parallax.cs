/*
 * Scrolls an Image's material sideways by writing a wrapping offset to its "_X" property every
 * frame. Three coroutines share the speed field. MoveRoutine runs from Awake and turns speed into
 * offset, SpeedRoutine eases speed toward a target over duration seconds, and AccelerationRoutine
 * keeps raising speed after a wait. Each start method stops the previous routine of its kind, so
 * at most one ramp and one acceleration routine run at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Parallax : MonoBehaviour
{
    [SerializeField]
    [Header("Acceleration")]
    private float minSpeed;

    [SerializeField]
    private float maxSpeed;

    [SerializeField]
    [Range(0f, 1f)]
    private float acceleration;

    [SerializeField]
    private float duration;

    [SerializeField]
    private AnimationCurve curve;

    private Image image;
    private float speed;
    private float x;
    private IEnumerator parallaxRoutine;
    private IEnumerator speedRoutine;
    private IEnumerator accelerateRoutine;

    /// <summary>
    /// Acceleration starts together with the ramp to maxSpeed but waits duration seconds first, so
    /// its step is based on the speed the ramp has reached by then.
    /// </summary>
    public void StartParallax()
    {
        StartAccelerate();
        SpeedUp();
    }

    /// <summary>
    /// The ramp down starts from whatever speed acceleration has built up, not from maxSpeed.
    /// </summary>
    public void StopParallax()
    {
        StopAccelerate();
        SpeedDown();
    }

    private void Awake()
    {
        image = GetComponent<Image>();
        StartMove();
    }

    private void StartMove()
    {
        if (parallaxRoutine != null)
            StopCoroutine(parallaxRoutine);

        parallaxRoutine = MoveRoutine();
        StartCoroutine(parallaxRoutine);
    }

    private void StopMove()
    {
        if (parallaxRoutine != null)
            StopCoroutine(parallaxRoutine);
    }

    private void SpeedUp()
    {
        if (speedRoutine != null)
            StopCoroutine(speedRoutine);

        speedRoutine = SpeedRoutine(maxSpeed);
        StartCoroutine(speedRoutine);
    }

    private void SpeedDown()
    {
        if (speedRoutine != null)
            StopCoroutine(speedRoutine);

        speedRoutine = SpeedRoutine(minSpeed);
        StartCoroutine(speedRoutine);
    }

    private void StartAccelerate()
    {
        if (accelerateRoutine != null)
            StopCoroutine(accelerateRoutine);

        accelerateRoutine = AccelerationRoutine();
        StartCoroutine(accelerateRoutine);
    }

    private void StopAccelerate()
    {
        if (accelerateRoutine != null)
            StopCoroutine(accelerateRoutine);
    }

    private IEnumerator MoveRoutine()
    {
        var material = image.material;

        while (true)
        {
            material.SetFloat("_X", x);

            // Speed is divided by the rect width, so the offset advances in widths: speed 200 over
            // width 800 adds 0.25 per second, and % 1 wraps positive offsets back into 0..1.
            var width = image.rectTransform.rect.width;
            var localSpeed = speed / width;
            x += Time.deltaTime * localSpeed;
            x %= 1;

            yield return null;
        }
    }

    private IEnumerator SpeedRoutine(float to)
    {
        var from = speed;
        var value = 0f;

        while (value < 1)
        {
            // value goes from 0 to 1 over duration seconds and the curve reshapes it before the
            // lerp; with a linear curve, halfway through, speed sits midway between from and to.
            value += Time.deltaTime / duration;
            var lerp = curve.Evaluate(value);
            speed = Mathf.Lerp(from, to, lerp);
            yield return null;
        }
    }

    private IEnumerator AccelerationRoutine()
    {
        yield return new WaitForSeconds(duration);

        // The step is fixed once: speed 100 with acceleration 0.1 adds 10 per second, growing
        // linearly until StopAccelerate stops the routine.
        var step = speed * acceleration;

        while (true)
        {
            speed += Time.deltaTime * step;
            yield return null;
        }
    }
}
