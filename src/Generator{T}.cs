/*
 * Spawns UI items and slides each one from the start marker to the end marker under this object,
 * destroying it on arrival. StartQueue first instantiates the serialized queue in order and then
 * hands over to random generation, while StartGenerate goes straight to generation through the
 * abstract Generate. Spawns are spaced by a random wait between minRate and maxRate, and an
 * acceleration coroutine raises the shared speed every frame, which also speeds up items already
 * moving. Both stop methods end every coroutine on this component, including item movement, so
 * items in flight stay where they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Generator<T> : Generator where T : MonoBehaviour
{
  [SerializeField]
  private bool generate;
  [SerializeField]
  protected List<GameObject> queue;
  [SerializeField]
  protected List<T> prefabs;
  [SerializeField]
  private float speed;
  [SerializeField, Range(0, 1)]
  private float acceleration;
  [SerializeField, Header("Rate")]
  private float minRate;
  [SerializeField]
  private float maxRate;
  [SerializeField, Header("Offset")]
  private float minOffset;
  [SerializeField]
  private float maxOffset;
  [SerializeField]
  protected RectTransform start;
  [SerializeField]
  protected RectTransform end;

  public abstract T Generate();

  public override void StartGenerate()
  {
    IEnumerator generateRoutine = GenerateRoutine();
    StartCoroutine(generateRoutine);
    
    IEnumerator accelerationRoutine = AccelerationRoutine();
    StartCoroutine(accelerationRoutine);
  }

  public override void StopGenerate()
  {
    StopAllCoroutines();
  }

  public override void StartQueue()
  {
    bool hasQueue = (queue.Count > 0);
    if (hasQueue)
    {
      IEnumerator queueRoutine = QueueRoutine();
      StartCoroutine(queueRoutine);
      
      IEnumerator accelerationRoutine = AccelerationRoutine();
      StartCoroutine(accelerationRoutine);
    }
    else
    {
      // With an empty queue only StartGenerate runs, and it starts its own acceleration routine,
      // so one acceleration routine runs on either path.
      StartGenerate();
    }
  }

  public override void StopQueue()
  {
    StopAllCoroutines();
  }

  private IEnumerator QueueRoutine()
  {
    int total = queue.Count;
    for (int i = 0; i < total; i++)
    {
      GameObject itemPrefab = queue[i];
      GameObject item = Instantiate(itemPrefab);

      IEnumerator routine = MoveRoutine(item);
      StartCoroutine(routine);
      
      float rate = Random.Range(minRate, maxRate);
      yield return new WaitForSeconds(rate);
    }
    
    // Random generation takes over once the last queued item has spawned; the acceleration
    // routine started with the queue keeps running.
    IEnumerator generateRoutine = GenerateRoutine();
    StartCoroutine(generateRoutine);
  }

  private IEnumerator GenerateRoutine()
  {
    while (generate)
    {
      T item = CreateItem();
      
      IEnumerator routine = MoveRoutine(item);
      StartCoroutine(routine);

      float rate = Random.Range(minRate, maxRate);
      yield return new WaitForSeconds(rate);
    }
  }

  private IEnumerator MoveRoutine(T item)
  {
    RectTransform rectTransform = item.transform as RectTransform;
    rectTransform.SetParent(transform, false);
    
    // The same random height is added to both ends, so each item travels parallel to the
    // start-to-end line, shifted vertically.
    float height = Random.Range(minOffset, maxOffset);
    Vector3 offset = new Vector3(0, height);
    
    Vector3 from = (start.localPosition + offset);
    Vector3 to = (end.localPosition + offset);
    Vector3 delta = (to - from);
    float distance = delta.magnitude;
    
    float value = 0;
    while (value < 1)
    {
      // Duration is recomputed each frame from the current speed so acceleration affects items
      // already moving; e.g. distance 1000 at speed 200 gives 5 s, so value rises by deltaTime / 5
      // per frame.
      float duration = (distance / speed);
      value += (Time.deltaTime / duration);

      Vector3 position = (from + (delta * value));
      rectTransform.anchoredPosition = position;
      
      yield return null;
    }

    RemoveItem(item);
  }

  private IEnumerator MoveRoutine(GameObject item)
  {
    RectTransform rectTransform = item.transform as RectTransform;
    rectTransform.SetParent(transform, false);
    
    float height = Random.Range(minOffset, maxOffset);
    Vector3 offset = new Vector3(0, height);
    
    Vector3 from = (start.localPosition + offset);
    Vector3 to = (end.localPosition + offset);
    Vector3 delta = (to - from);
    float distance = delta.magnitude;
    
    float value = 0;
    while (value < 1)
    {
      float duration = (distance / speed);
      value += (Time.deltaTime / duration);

      Vector3 position = (from + (delta * value));
      rectTransform.anchoredPosition = position;
      
      yield return null;
    }

    Destroy(item);
  }

  private IEnumerator AccelerationRoutine()
  {
    // Step is fixed on entry, so speed grows linearly: speed 200 with acceleration 0.1 adds 20 per
    // second and reaches 400 after 10 s.
    float step = (speed * acceleration);
    while (true)
    {
      speed += (Time.deltaTime * step);
      yield return null;
    }
  }

  private T CreateItem()
  {
    T item = Generate();
    return item;
  }

  private void RemoveItem(T item)
  {
    Destroy(item.gameObject);
  }

  #region Editor
  [ContextMenu("Sort")]
  public void Sort()
  {
    // Editor helper run from the component context menu; it orders prefabs by GameObject name
    // using string.CompareTo.
    prefabs.Sort(Compare);
  }

  private int Compare(T x, T y)
  {
    string xName = x.gameObject.name;
    string yName = y.gameObject.name;
    return xName.CompareTo(yName);
  }
  #endregion Editor
}
