/*
 * Moves its object every frame from Awake onward by speed times direction per second in local
 * space, with nothing that stops it.
 */
using System.Collections;
using UnityEngine;

public class GiftView : MonoBehaviour
{
  [SerializeField]
  private float speed;
  [SerializeField]
  private Vector3 direction;

  private void Awake()
  {
    IEnumerator fallRoutine = FallRoutine();
    StartCoroutine(fallRoutine);
  }

  private IEnumerator FallRoutine()
  {
    while (true)
    {
      transform.localPosition += (Time.deltaTime * speed * direction);
      yield return null;
    }
  }
}
