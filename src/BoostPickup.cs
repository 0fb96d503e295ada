using UnityEngine;

/// <summary> used to spawn pickables like coin, nitro etc. </summary>
public class BoostPickup : MonoBehaviour
{
    // need for automatic setup on assigning hence internal
    internal SpriteRenderer spriteRend;
    // need for automatic setup on assigning hence internal
    internal Collider2D col;
    // booster type enum assign int the editor
    public BoosterType boostType;

    // defalt position again  for reseting.
    private Vector3 defPos;

    private void Awake()
    {
         // reset
        defPos = transform.localPosition;

        // A renderer assigned beforehand is kept; otherwise the one on this object is used.
        if (spriteRend == null)
        {
            spriteRend = GetComponent<SpriteRenderer>();
        }
        
        // The collider is always read from this object and replaces any preset value.
        col =  GetComponent<Collider2D>();
        // disable most of pickups not in view and they will be enabled when in view rect cam.
       enabled = false;
    }

    // visible ALL Enable
    private void OnBecameVisible()
    {
        // Visibility callbacks still reach a disabled script, and this is what turns FixedUpdate
        // back on. Coins are pulled by the magnet only while on screen, within 7 units, at 35
        // units per second. With a 0.02 s physics step that is 0.7 units per step.
        enabled = true;
    }
    // not visible ALL DISABLE
    private void OnBecameInvisible()
    {
        enabled = false;
    }

    // physics
    private void FixedUpdate()
    {
        // once Game Starts car is assigned
        if (GameManager.currCar)
        {
            // if the pickup is a coin and magnet is activated and the distance between pickup and car is less than 7
            if (boostType == BoosterType.Coin && GameManager.currCar.MagnetActive && Vector2.Distance(transform.position, GameManager.currCar.transform.position) < 7)
            {
                // slerpy movement towards the car.
                transform.position = Vector3.MoveTowards(transform.position, GameManager.currCar.transform.position, Time.deltaTime * 35);
            }
        }
    }

    // On collision with player
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // player?;
        if (collision.tag == GameManager.PLAYER)
        {
            //boostType status
            switch (boostType)
            {
                // Each coin adds exactly one. Any type without a case is still hidden and its
                // collider disabled after the switch.
                case BoosterType.Coin:
                    // add coin amount
                    GameManager.Instance.CoinsCollected++;
                    // play sound for coin
                    SoundsManager.Instance.PlayClip(AudioClipType.CoinPickup);
                    break;
                case BoosterType.NitroBoost:
                    //equip this nitro via car script
                    GameManager.currCar.EquipNitro(false);
                    // sound for the same
                    SoundsManager.Instance.PlayClip(AudioClipType.NitroPickup);
                    break;
                // A fuel pickup restarts the fuel timer rather than adding to it.
                case BoosterType.Fuel:
                    // reset the fuel time till end
                    GameManager.Instance.fuelTime.ResetTimer();
                    // play sound for the same
                    SoundsManager.Instance.PlayClip(AudioClipType.FuelPickup);
                    break;
                case BoosterType.Magnet:
                    // set magnet activated via car script
                    GameManager.currCar.MagnetActive = true;
                    // play sound for the same

                    SoundsManager.Instance.PlayClip(AudioClipType.MagnetPickup);
                    break;
                case BoosterType.Spark:
                    // set spark activated via car script
                    GameManager.currCar.SparkActive = true;
                    // play sound for the same
                    SoundsManager.Instance.PlayClip(AudioClipType.SparkPickup);
                    break;
            }
            //disablers for spriteRend and collider.
            spriteRend.enabled= this.col.enabled = false;
        }
    }

    // reset script data
    private void ResetData()
    {
        // The position is restored because the magnet may have moved a coin. The sprite and
        // collider are re-enabled because pickup turned them off.
        this.transform.localPosition = defPos;
        this.spriteRend.enabled = this.col.enabled = true;
    }
}
