/*
 * Trigger that switches the BoxCollider2D on its own object on and off, which enables or
 * suppresses its 2D trigger callbacks.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LepriconTrigger : Trigger
{
    public void Enable()
    {
        BoxCollider2D collider2d = GetComponent<BoxCollider2D>();
        collider2d.enabled = true;
    }

    public void Disable()
    {
        BoxCollider2D collider2d = GetComponent<BoxCollider2D>();
        collider2d.enabled = false;
    }
}
