/*
 * Reuses a background piece: SetData activates it, moves it to a local position, then sets its
 * sprite, and Despawn hides it again.
 */
using UnityEngine;

public class Env : MonoBehaviour 
{
    public SpriteRenderer bgSpRend;
    public Transform nextSpawnPos;
    public void Despawn()
    {
        gameObject.SetActive(false);
    }

    public void SetData(Sprite data , Vector2 pos)
    {
        ResetPos(pos);
        bgSpRend.sprite = data;
    }

    public void ResetPos(Vector2 pos)
    {
        SetActive(true);
        transform.localPosition = pos;
        // Children without a ResetData method are skipped without error.
        BroadcastMessage("ResetData",SendMessageOptions.DontRequireReceiver);
    }

    internal void SetActive(bool v)
    {
        gameObject.SetActive(v);
    }

}
