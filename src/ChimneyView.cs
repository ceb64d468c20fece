/*
 * Turns this object's BoxCollider2D on or off, looking it up again on each call.
 */
using UnityEngine;

public class ChimneyView : Trigger {
    public void Enable() {
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        box.enabled = true;
    }

    public void Disable() {
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        box.enabled = false;
    }
}
