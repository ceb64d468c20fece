/*
 * Abstract spawner base; its queue hooks do nothing unless a subclass overrides them.
 */
using UnityEngine;

public abstract class Generator : MonoBehaviour
{
    public abstract void StartGenerate();
    public abstract void StopGenerate();

    public virtual void StartQueue()
    {
    }

    public virtual void StopQueue()
    {
    }
}
