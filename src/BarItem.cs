using UnityEngine;
using UnityEngine.UI;

/// <summary> holds single bar data. </summary>
public class BarItem : MonoBehaviour
{
    public Text itemText;
    public Image itemImg;
    public Animator _anim;

    /// <summary>
    /// Empty, so the fields above must be assigned in the Inspector.
    /// </summary>
    private void Awake()
    {
    }
}
