using UnityEngine;

/// <summary> shows or hides the tutorial hints. </summary>
public class TutorialMan : MonoBehaviour
{
    public GameObject tutObj;

    public void EnableTut(bool enable)
    {
        tutObj.SetActive(enable);
    }
}
