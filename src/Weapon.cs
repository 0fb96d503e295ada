using UnityEngine;

public class Weapon : MonoBehaviour
{
    public LayerMask whatToHit;
    public Transform BulletTrailPrefab;
    public Transform MuzzleFlashPrefab;
    private Transform firePoint;
    float timeToSpawnEffect;
    public float effectSpawnRate = 10;

    void Awake()
    {
        // The fire point is found by child name, so the child must be called exactly "Fire Point".
        firePoint = transform.Find("Fire Point");
        if (firePoint == null)
        {
            Debug.LogError("Fire Point not assigned");
        }
    }
    /// <summary>
    /// This method checks the line between the fire point and the raycast point. After that it compares with the collider.
    /// It calls the message function from the collider class. In this case it calls DecreaseHealth to check the health.
    /// Also it spawns an effect and a muzzle flash.
    /// </summary>
    public void Shoot()
    {
        Vector2 firePointPosition = new Vector2(firePoint.position.x, firePoint.position.y);
        // The ray runs along the barrel, the fire point's right.
        RaycastHit2D hit = Physics2D.Raycast(firePointPosition, firePoint.right, 5, whatToHit);
        if (Time.time >= timeToSpawnEffect)
        {
            Effect();
            // At a rate of 10 this allows one effect every 0.1 seconds however often Shoot is
            // called.
            timeToSpawnEffect = Time.time + 1 / effectSpawnRate; //It calculated the effec spawned rate to mimic the fire rate.
        }

        Debug.DrawLine(firePointPosition, firePointPosition + (Vector2)firePoint.right * 50, Color.blue);
        // Only colliders whose name contains "Zombie" take damage, through SendMessage to
        // DecreaseHealth.
        if (hit.collider != null && hit.collider.name.Contains("Zombie"))
        {
            hit.collider.SendMessage("DecreaseHealth");
        }
    }
    /// <summary>
    /// This method instantiates bullet trial and muzzle flash effect at the fire point, the muzzle flash with a random scale.
    /// </summary>
    void Effect()
    {
        Instantiate(BulletTrailPrefab, firePoint.position, firePoint.rotation);
        Transform clone = Instantiate(MuzzleFlashPrefab, firePoint.position, firePoint.rotation);
        clone.parent = firePoint;
        float size = Random.Range(0.8f, 1.2f);
        clone.localScale = size * Vector2.one;
        // The flash lasts 0.02 to 0.04 seconds, just a frame or two.
        Destroy(clone.gameObject, Random.Range(0.02f, 0.04f));
    }
}
