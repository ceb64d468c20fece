/*
 * Handles a trigger hit by disabling that trigger's collider, destroying the object that hit it,
 * adding candy, and playing the Jump animation and sound.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class LepriconView : View
{
    [SerializeField] private Animator animator;

    [Inject] public IGameCommand GameCommand { get; set; }
    [Inject] public ISoundCommand SoundCommand { get; set; }

    public void TriggerLepricon(GameObject trigger, GameObject target)
    {
        LepriconTrigger lepriconTrigger = trigger.GetComponent<LepriconTrigger>();
        // Prevents further hits on this trigger.
        lepriconTrigger.Disable();
        Destroy(target);
        GameCommand.IncrementCandy();
        animator.SetTrigger("Jump");
        SoundCommand.PlaySound(SoundState.Lepricon);
    }
}
