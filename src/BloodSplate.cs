using UnityEngine;

/// <summary> a blood stain on the camera, wiped by the wiper. </summary>
public class BloodSplate : MonoBehaviour
{
    internal void SetActive(bool v)
    {
        gameObject.SetActive(v);
    }
}
