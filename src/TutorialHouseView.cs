/*
 * A house whose chimney, candy and flags come from serialized fields instead of being rolled.
 * TriggerChimney is public so a chimney's trigger event can be wired to it; it destroys the
 * colliding object, scores on every trigger while hasChimney is set, awards candy once, then swaps
 * the sprite and animates the size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

public class TutorialHouseView : View
{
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
  
  [SerializeField]
  private ChimneyView chimney;
  [SerializeField]
  private bool hasChimney;
  
  [SerializeField]
  private CandyView candy;
  [SerializeField]
  private bool hasCandy;
  
  private RectTransform rectTransform;

  [Inject]
  public IGameCommand GameCommand { get; set; }

  [Inject]
  public ISoundCommand SoundCommand { get; set; }

  private void Awake()
  {
    rectTransform = GetComponent<RectTransform>();
  }

  public void TriggerChimney(GameObject trigger, GameObject target)
  {
    Destroy(target);

    if (hasChimney)
    {
      GameCommand.IncrementScore();
      chimney.Disable();
      SoundCommand.PlaySound(SoundState.Chimney);
    }
    
    if (hasCandy)
    {
      // Only the candy flag is cleared, so later triggers still score but award no candy.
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
    // The sprite swaps at once, and the size then eases from its current value to size over
    // duration seconds.
    house.sprite = target;
    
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
