using UnityEngine;

/// <summary> used to randomly spawn bombs on track. </summary>
public class Bomb : MonoBehaviour
{
    public SpriteRenderer spRend;
    public BombType bmbType;
    public Collider2D mCollider;

    #region Private_Variables

    // need to tag car
    private const string CAR = "Car";
    // wheel front
    private const string FRONT_WHEEL = "Wheel_Front";
    // wheel back
    private const string BACK_WHEEL = "Wheel_Back";
    // default positon
    private Vector3 defPos;
    // checks distance between the bomb and player car
    private Vector2 dist;
    // ensure one time bump
    private bool alreadyBlasted;
    // the bomb whose warning is shown, so a far bomb does not hide a near one's
    private static Bomb warned;

    #endregion

    private void Awake()
    {
        // Local position is kept so a reset restores the bomb's place relative to its parent.
        defPos = this.transform.localPosition;
    }

    private void FixedUpdate()
    {
        if (GameManager.currCar)
        {
            dist = transform.position - GameManager.currCar.transform.position;
            // The warning shows only while the bomb is ahead of the car and under 50 units away on
            // x. For example, a bomb at x=120 and a car at x=90 give 30, so the warning is shown.
            bool near = dist.x < 50 && dist.x > 0;
            if (near || warned == this)
            {
                warned = near ? this : null;
                UIManager.Instance.ShowWarning(near);
            }
        }
    }

    #region Explosion
    // if collision with the car
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The car body is matched by substring, but the wheels only by exact name.
        if (collision.collider.name.Contains(CAR) ||
            collision.collider.name == FRONT_WHEEL ||
            collision.collider.name == BACK_WHEEL)
        {
            Blasted(0);
        }
    }

    // Showing explosion and bumping the car in air
    public void Blasted(int index)
    {
        // The flag makes one bomb launch the car at most once until ResetData clears it.
        if (!alreadyBlasted)
        {
            // play bomb explosion clip
            SoundsManager.Instance.PlayClip(AudioClipType.BumpBoost);
            // once bumped from bomb
            this.alreadyBlasted = true;
            //stop collider from further collisions
            this.mCollider.enabled = false;
            // Collisions always pass index 0.
            GameManager.currCar.ExplosiveJump(index);

            // if bomb is an explosive. ie something other than donut.
            if (bmbType == BombType.Explosive) GetComponent<Animator>().SetTrigger("b");
        }
    }
    // disable the sprite rend once bomb explodes and hides away.
    public void BlastDone()
    {
        // Only the sprite is hidden here; Blasted has already turned the collider off.
        spRend.enabled = false;
    }
    #endregion

    // need to reset all bombs
    private void ResetData()
    {
        // Clearing the flag and re-enabling the collider lets this bomb fire again.
        this.alreadyBlasted = false;
        this.transform.localPosition = this.defPos;
        this.mCollider.enabled = this.spRend.enabled = true;
        // explosive bombs go back to their idle animation
        if (bmbType == BombType.Explosive) GetComponent<Animator>().Play("Idle");
    }
}
