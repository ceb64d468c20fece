/*
 * Shows or hides the candy by switching its whole GameObject on or off.
 */
using UnityEngine;

public class CandyView : MonoBehaviour
{
    public void Enable()
    {
        this.gameObject.SetActive(true);
    }

    public void Disable()
    {
        this.gameObject.SetActive(false);
    }
}
