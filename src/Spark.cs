using System.Collections;
using UnityEngine;

/// <summary> the spark boost around the car; shocks the zombies it touches. </summary>
public class Spark : MonoBehaviour
{
    // the shock shown on a zombie
    public GameObject shockObj;

    internal void SetActive(bool v)
    {
        gameObject.SetActive(v);
    }

    public void StartShock(Transform target)
    {
        StartCoroutine(ShockRoutine(target));
    }

    IEnumerator ShockRoutine(Transform target)
    {
        shockObj.transform.position = target.position;
        shockObj.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        shockObj.SetActive(false);
    }
}
