/*
 * Shows a house that can receive chimneys and a candy at mount points picked through weighting
 * curves. When a chimney's trigger fires, the house destroys the colliding object, scores through
 * the injected game command on every trigger while it has chimneys, awards candy once, plays
 * sounds, swaps its sprite and animates its size toward a target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

/// <summary>
/// Roots and chimney prefabs for one layout; with rootRelative each root takes a prefab by position
/// instead of one shared random prefab.
/// </summary>
[System.Serializable]
public struct ChimneyMount
{
  [SerializeField]
  private bool rootRelative;
  [SerializeField]
  private ChimneyView[] chimneys;
  [SerializeField]
  private RectTransform[] roots;

  public bool RootRelative { get { return (rootRelative); } }
  public ChimneyView[] Chimneys { get { return (chimneys); } }
  public RectTransform[] Roots { get { return (roots); } }
}

[System.Serializable]
public struct CandyMount
{
  [SerializeField]
  private CandyView[] candies;
  [SerializeField]
  private RectTransform[] roots;

  public CandyView[] Candies { get { return (candies); } }
  public RectTransform[] Roots { get { return (roots); } }
}

public class HouseView : View
{
  [SerializeField, Header("Chimney")]
  private bool canChimney;
  [SerializeField]
  private List<ChimneyMount> chimneyMounts;
  [SerializeField]
  private AnimationCurve chimneyWeight;
  
  [SerializeField, Header("Candy")]
  private bool canCandy;
  [SerializeField]
  private List<CandyMount> candyMounts;
  [SerializeField]
  private AnimationCurve candyWeight;
  
  [SerializeField, Header("Graphic")]
  private Image house;
  [SerializeField]
  private Sprite target;

  [SerializeField, Header("Animation")]
  private Vector2 size;
  [SerializeField]
  private float duration;
  [SerializeField]
  private AnimationCurve curve;
  
  private RectTransform rectTransform;

  private bool hasChimney;
  
  private bool hasCandy;
  private CandyView candy;

  [Inject]
  public IGameCommand GameCommand { get; set; }

  [Inject]
  public ISoundCommand SoundCommand { get; set; }

  public bool CanCandy { get { return (canCandy); } }
  public bool CanChimney { get { return (canChimney); } }

  public void Chimney()
  {
    hasChimney = true;
    
    ChimneyMount mount = GetChimneyMount();

    int index = Random.Range(0, mount.Chimneys.Length);
    ChimneyView chimneyPrefab = mount.Chimneys[index];

    int rootCount = 0;
    foreach (RectTransform root in mount.Roots)
    {
      if (mount.RootRelative)
      {
        // Roots cycle through the prefabs by position: 3 roots with 2 chimneys get prefabs 0, 1,
        // 0.
        rootCount %= mount.Chimneys.Length;
        chimneyPrefab = mount.Chimneys[rootCount];
      }
      
      ChimneyView chimney = Instantiate(chimneyPrefab);
      chimney.transform.SetParent(root, false);
      // Every spawned chimney reports to TriggerChimney, so the house scores on each chimney's
      // trigger.
      chimney.OnTrigger.AddListener(TriggerChimney);
      
      rootCount++;
    }
  }
  
  public void Candy()
  {
    hasCandy = true;
  
    CandyMount mount = GetCandyMount();

    int index = Random.Range(0, mount.Candies.Length);
    int root = Random.Range(0, mount.Roots.Length);
    
    CandyView prefab = mount.Candies[index];
    RectTransform roof = mount.Roots[root];
    
    candy = Instantiate(prefab);
    candy.transform.SetParent(roof, false);
  }

  private ChimneyMount GetChimneyMount()
  {
    int total = chimneyMounts.Count;
    
    // The curve reshapes a uniform random value; the product is truncated and clamped, e.g. 4
    // mounts and value 1 give index 4, clamped to 3.
    float value = chimneyWeight.Evaluate(Random.value);
    int index = (int)(total * value);
    
    if (index >= total)
    {
      index = (total-1);
    }
    
    return (chimneyMounts[index]);
  }
  
  private CandyMount GetCandyMount()
  {
    int lastIndex = (candyMounts.Count-1);
    
    float value = candyWeight.Evaluate(Random.value);
    // Scaled by the last index and truncated: with 3 mounts a value of 0.75 gives (int)1.5 = 1,
    // and index 2 needs a value of exactly 1.
    int index = (int)(lastIndex * value);
    
    return (candyMounts[index]);
  }

  private void Awake()
  {
    rectTransform = GetComponent<RectTransform>();
  }

  private void TriggerChimney(GameObject trigger, GameObject target)
  {
    ChimneyView chimney = trigger.GetComponent<ChimneyView>();
    // target is the other object in the trigger and is destroyed whether or not the house scores.
    Destroy(target);

    if (hasChimney)
    {
      GameCommand.IncrementScore();
      chimney.Disable();
      SoundCommand.PlaySound(SoundState.Chimney);
    }
    
    if (hasCandy)
    {
      // Cleared so candy is awarded once, while hasChimney stays set and scores on every trigger.
      hasCandy = false;
      GameCommand.IncrementCandy();
      candy.Disable();
      SoundCommand.PlaySound(SoundState.Candy);
    }

    IEnumerator routine = TriggerRoutine();
    StartCoroutine(routine);
  }

  private IEnumerator TriggerRoutine()
  {
    house.sprite = target;
    
    // Size eases from the current sizeDelta to size along curve over duration seconds.
    Vector2 from = rectTransform.sizeDelta;
    Vector2 to = size;
    Vector2 delta = (to-from);
    
    float value = 0;
    while (value < 1)
    {
      value += (Time.deltaTime / duration);
      float lerp = curve.Evaluate(value);
      
      Vector2 sizeDelta = (from + (delta * lerp));
      rectTransform.sizeDelta = sizeDelta;

      yield return null;
    }
  }
}
