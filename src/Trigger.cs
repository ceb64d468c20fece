/*
 * Invokes OnTrigger with its own object and the entering object when a collider on a masked layer
 * enters. It fires only on every counter+1 such hit, and the count resets on enable and disable.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class Trigger : MonoBehaviour
{
    [Serializable] public class TriggerEvent : UnityEvent<GameObject, GameObject> { }

    [SerializeField] private LayerMask layerMask;
    [SerializeField] private TriggerEvent onTrigger;
    [SerializeField] private int counter;

    public TriggerEvent OnTrigger
    {
        get
        {
            return onTrigger;
        }
    }

    private int count;

    private void OnEnable()
    {
        count = counter;
    }

    private void OnDisable()
    {
        count = counter;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        GameObject target = collider.gameObject;
        // For example, layer 3 gives 8, so the hit counts only if the mask includes bit 3.
        int targetLayer = 1 << target.layer;
        int mask = layerMask.value & targetLayer;

        if (targetLayer == mask)
        {
            if (count <= 0)
            {
                onTrigger.Invoke(gameObject, target);
            }

            // With counter 2, the count runs 2, 1, 0; the third hit invokes, drops to -1 and
            // resets to 2. With counter 0, every hit invokes.
            count--;

            if (count < 0)
            {
                count = counter;
            }
        }
    }
}
