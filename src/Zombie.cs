/*
 * Kills a zombie once on contact: a spark collider starts a shock and the "s" death trigger, and a
 * player-tagged collider starts the "b" one. Death disables the collider, plays the crush sound,
 * counts the kill and shows blood. A weapon collider staying in the trigger makes the car's weapon
 * shoot.
 */
using UnityEngine;

public class Zombie : MonoBehaviour
{
    internal Animator anim;
    internal Collider2D col;
    bool alreadyHit;

    int health = 2;

    void Start()
    {
        anim = GetComponent<Animator>();
        col = GetComponent<Collider2D>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == GameManager.WEAPON)
        {
            GameManager.currCar.weapon.Shoot();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // alreadyHit blocks a second death from overlapping triggers until ResetData clears it.
        if (alreadyHit)
            return;
        if (collision.name == GameManager.SPARK)
        {
            GameManager.currCar.spark.StartShock(transform);
            Dead("s");
        }
        else if (collision.tag == GameManager.PLAYER)
        {
            Dead();
        }
    }

    void DecreaseHealth()
    {
        health--;
        if (health <= 0)
            Dead();
    }

    void Dead(string st = "b")
    {
        alreadyHit = true;
        anim.SetTrigger(st);
        SoundsManager.Instance.PlayClip(AudioClipType.ZombieCrush);
        col.enabled = false;
        GameManager.Instance.ZombiesKilled++;
        GameManager.Instance.ActivateBlood();
    }

    void ResetData()
    {
        health = 2;
        // Null checks cover calls made before Start has cached the components.
        if (col != null)
            col.enabled = true;
        if (anim != null)
            anim.Play("anim1");
        alreadyHit = false;
    }
}
