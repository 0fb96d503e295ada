/*
 * Hides the parent of any trigger collider named "Sprite" that it touches, and disables itself
 * through EndWiperAnim.
 */
using UnityEngine;

public class Wiper : MonoBehaviour
{
    public const string STAIN = "Sprite";

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == STAIN)
        {
            other.transform.parent.gameObject.SetActive(false);
        }
    }

    public void EndWiperAnim()
    {
        gameObject.SetActive(false);
    }
}
