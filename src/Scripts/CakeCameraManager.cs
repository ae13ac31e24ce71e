/*
 * Camera singleton that, when SetPosition gives it a new height, lerps its y from the height at
 * call time to the target and snaps once within 0.01. x is held at 0 and z at -10. The camera only
 * rises, except on a revival.
 */
using UnityEngine;

public class CakeCameraManager : MonoBehaviour
{
    public static CakeCameraManager instance;
    public float smooth;
    public float startTime;
    public float startPosition;
    public float targetPosition;
    bool move = false;
    Camera theCamera;
    float originalSize;
    // Start is called before the first frame update
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        move = false;
        theCamera = gameObject.GetComponent<Camera>();
        originalSize = theCamera.orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        if(move)
        {
            if(Mathf.Abs(targetPosition - transform.position.y) > 0.01f)
            {
                // Lerp clamps t at 1, so a move lasts 1/smooth seconds; with smooth 0.5 it takes 2
                // seconds.
                float positionY = Mathf.Lerp(startPosition,targetPosition,smooth*(Time.time - startTime));
                transform.localPosition = new Vector3(0,positionY,-10);
            }
            else
            {
                move = false;
                transform.localPosition = new Vector3(0,targetPosition,-10);
            }
        }
    }
    public void SetPosition(float targetY,bool isRelive = false)
    {
        // A revival accepts a lower target as long as it is above 7.2, so the camera can move
        // down. Any other target at or below the current height is ignored.
        if(targetY > transform.position.y || (isRelive && targetY > 7.2f))
        {
            targetPosition = targetY;
            startPosition = transform.position.y;
            startTime = Time.time;
            move = true;
        }
    }
}
