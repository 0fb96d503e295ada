/*
 * Moves a bullet trail along its own right axis at 230 units/s, spinning at half that rate on the
 * Foreground sorting layer, and removes it 0.9 s after its first frame.
 */
using UnityEngine;

public class MoveTrail : MonoBehaviour
{
    public int moveSpeed = 230;
    int rotSpeed;
    public void Awake()
    {
        GetComponent<Renderer>().sortingLayerName = GameManager.FORGROUND;
        rotSpeed = moveSpeed / 2;
    }

    void Update()
    {
        transform.Translate(Vector3.right * Time.deltaTime * moveSpeed);
        transform.Rotate(Vector3.back * Time.deltaTime * rotSpeed);
        Destroy(gameObject, 0.9f);
    }
}
