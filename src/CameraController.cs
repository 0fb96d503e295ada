using System.Collections;
using UnityEngine;


/// <summary>
/// Update also runs in the editor, and the currCar check keeps it idle when there is no car.
/// </summary>
[ExecuteInEditMode]
public class CameraController : MonoBehaviour
{
    public Transform bg;
    internal BloodSplate[] bloodObj;
    public Vector3 speed;
    //cached values for improved performace
    private Vector3 defaultOffset = new Vector3(7, 3, -15);
    float[] yTrans = new float[] { 1.2f, 1.2f, 2f, 2.5f, 0.68f, 0.68f, 1.2f };
    private Vector3 camOffset;
    private Vector3 newPos;
    // blood explode sprites
    private const string BLOOD_SPLATTER = "BloodSplatters";
    int indx;
    private Vector3 targetVect;
    bool movingSky;

    private Vector3 TargetPos
    {
        get
        {
            return GameManager.currCar.transform.position;
        }
    }

    private void Awake()
    {
        bloodObj = GetComponentsInChildren<BloodSplate>(true);
    }

    bool canZoomOut
    {
        get
        {
            // The camera zooms out only when the car is airborne, not in a circular stunt, and
            // more than 2 units above its hit point.
            return !GameManager.currCar.IsGrounded && !GameManager.currCar.inCirStunt && GameManager.currCar.hitDistance > 2;
        }
    }

    /// <summary> for zoom in zoom out effect in relation to player position.  </summary>
    void GetzZoom()
    {
        // only used while in the sky or below a certain range on floor distance and not in circular stunt.
        if (canZoomOut)
        {
            // There is one zoom step per 4 units of height, clamped to 0..8. For example, y=13
            // gives step 3 and a target of (16, -4.5, -30); step 8 gives (31, -17, -55).
            indx = Mathf.Clamp(Mathf.FloorToInt(GameManager.currCar.transform.position.y / 4), 0, 8);
            targetVect.x = defaultOffset.x + indx * 3;
            targetVect.y = defaultOffset.y + indx * -2.5f;
            targetVect.z = defaultOffset.z + indx * -5;
        }
        else
        {
            targetVect = defaultOffset;
        }
    }

    void Update()
    {
        if (GameManager.currCar)
        {
            //get the vector according to gameplay
            GetzZoom();
            //set perfect offset in the screen
            camOffset.x = Mathf.MoveTowards(camOffset.x, targetVect.x, speed.x * Time.deltaTime);
            camOffset.y = Mathf.MoveTowards(camOffset.y, targetVect.y, speed.y * Time.deltaTime);
            // X and y are eased in the offset and then added to the car position, so the camera
            // tracks the car without lag. Z is eased on the camera's own position.
            newPos = TargetPos + camOffset;
            newPos.z = Mathf.MoveTowards(transform.position.z, targetVect.z, speed.z * Time.deltaTime);
            transform.position = newPos;
        }
    }
    /// <summary> shifting cloud cam y position as per biome position.(Faster than mountain but slower than cam speed).</summary>
    public void ChangeSkyPosition()
    {
        if (!movingSky)
        {
            // spawnManager ready for terrain spawn
            SpawnManager.Instance.SpawnNext();
            movingSky = true;
            // EnvIndex is read after SpawnNext and must be below 7. The movingSky flag prevents a
            // second sky move from starting while one is running.
            StartCoroutine(MovePos(new Vector3(0, yTrans[SpawnManager.Instance.EnvIndex], 1)));
        }
    }

    /// <summary> for easing transition of sky. </summary>
    IEnumerator MovePos(Vector3 target)
    {
        float elapsedTime = 0;
        float delay = 5;
        while (elapsedTime < delay)
        {
            // Lerping from the current position with a rising t eases out over 5 seconds. The
            // assignment after the loop lands exactly on target.
            bg.localPosition = Vector3.Lerp(bg.localPosition, target, (elapsedTime / delay));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        bg.localPosition = target;
        movingSky = false;
    }
}
