/*
 * Slides a panel in and out by animating its anchors: showing moves it from two widths to the
 * right into place over showDuration, and hiding moves it two widths to the left at hideSpeed.
 * Each call stops the running animation first and starts from fixed anchors, so the panel jumps to
 * that start position.
 */
using System.Collections;
using UnityEngine;

public class InstallationView : MonoBehaviour
{
  [SerializeField]
  private float showDuration;
  [SerializeField]
  private float hideSpeed;
  [SerializeField]
  private AnimationCurve curve;

  private RectTransform rectTransform;

  private void Awake()
  {
    rectTransform = GetComponent<RectTransform>();
  }

  public void ShowInstallation()
  {
    Vector2 fromMin = new Vector2(2, 0);
    Vector2 toMin = new Vector2(0, 0);
    Vector2 fromMax = new Vector2(3, 1);
    Vector2 toMax = new Vector2(1, 1);
    StopAllCoroutines();
    IEnumerator routine = ShowRoutine(fromMin, toMin, fromMax, toMax);
    StartCoroutine(routine);
  }
  
  public void HideInstallation()
  {
    Vector2 fromMin = new Vector2(0, 0);
    Vector2 toMin = new Vector2(-2, 0);
    Vector2 fromMax = new Vector2(1, 1);
    Vector2 toMax = new Vector2(-1, 1);
    StopAllCoroutines();
    IEnumerator routine = HideRoutine(fromMin, toMin, fromMax, toMax);
    StartCoroutine(routine);
  }
  
  private IEnumerator ShowRoutine(Vector2 fromMin, Vector2 toMin, Vector2 fromMax, Vector2 toMax)
  {
    float value = 0;
    while (value < 1)
    {
      value += (Time.deltaTime / showDuration);
      // Both routines ease through the same curve, evaluated on linear progress that starts at 0.
      float lerp = curve.Evaluate(value);

      Vector2 min = Vector2.Lerp(fromMin, toMin, lerp);
      Vector2 max = Vector2.Lerp(fromMax, toMax, lerp);
      rectTransform.anchorMin = min;
      rectTransform.anchorMax = max;

      yield return null;
    }
  }

  private IEnumerator HideRoutine(Vector2 fromMin, Vector2 toMin, Vector2 fromMax, Vector2 toMax)
  {
    float width = rectTransform.rect.width;
    // Anchor distance 2 times the rect width gives the pixels to travel, e.g. width 800 with
    // hideSpeed 800 takes 1600 / 800 = 2 s.
    float distance = Vector2.Distance(fromMin, toMin) * width;
    float duration = distance / hideSpeed;
    
    float value = 0;
    while (value < 1)
    {
      value += (Time.deltaTime / duration);
      float lerp = curve.Evaluate(value);

      Vector2 min = Vector2.Lerp(fromMin, toMin, lerp);
      Vector2 max = Vector2.Lerp(fromMax, toMax, lerp);
      rectTransform.anchorMin = min;
      rectTransform.anchorMax = max;

      yield return null;
    }
  }
}
