/*
 * Deactivates this component's GameObject whenever Hide is called.
 */
using UnityEngine;

public class HideObject : MonoBehaviour
{

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
