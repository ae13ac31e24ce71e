/*
 * Hook that carries each new cake. SpawnCake hangs a random prefab on it, lowers it from local
 * height 11 to 7.5, then swings it between x -1.5 and 1.5 while the state is Game. A click then
 * drops the cake through CakeContrller.SetMove, which sets Pause. A second later the hook rises
 * back to 11 and waits for CakeManager.EndJugde to call SpawnCake again. canMove is false during
 * every vertical move, which blocks both swinging and dropping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HookContrller : MonoBehaviour
{
    public GameObject[] cakeList;
    public Transform spawnPoint;
    /// <summary>
    /// x where the current swing leg began; each leg lerps from here to 1.5*direction.
    /// </summary>
    public float startPoint = 0;
    public float smooth;
    public float smoothX;
    /// <summary>
    /// -1, 0 or 1. It stays 0 until the first spawn stretch ends, and at 0 the swing aims at x 0.
    /// </summary>
    public int direction = 0;
    public float startTime = 0;
    /// <summary>
    /// The cake now hanging, replaced by each SpawnCake; Falling acts on it.
    /// </summary>
    public CakeContrller cake;
    bool canMove = false;
    // Start is called before the first frame update
    void Start()
    {
        direction = 0;
        canMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && canMove && CakeGameManager.instance.gamestate == CakeGameManager.GameState.Game)
        {
            Falling();
        }
        // W starts the rise to 11 without dropping the cake and sets the state to Pause.
        if (Input.GetKeyDown(KeyCode.W) && canMove)
        {
            CakeGameManager.instance.gamestate = CakeGameManager.GameState.Pause;
            StartStretch(11,false);
        }
        if (CakeGameManager.instance.gamestate == CakeGameManager.GameState.Game&&canMove)
        {
            // Lerp clamps t at 1, so a leg takes about 1/smoothX seconds; at 0.5 a leg takes 2
            // seconds.
            float positionX = Mathf.Lerp(startPoint, 1.5f*direction, smoothX * (Time.time - startTime));
            transform.localPosition = new Vector3(positionX, transform.localPosition.y, transform.localPosition.z);
            // At either end the hook snaps to the bound, flips direction and restarts the timer,
            // so the next leg starts exactly at the edge.
            if(direction>0 && 1.5f - positionX < 0.01f)
            {
                direction = -1;
                transform.localPosition = new Vector3(1.5f, transform.localPosition.y, transform.localPosition.z);
                startPoint = transform.localPosition.x;
                startTime = Time.time;
            }
            if(direction < 0 && positionX + 1.5f < 0.01f)
            {
                direction = 1;
                transform.localPosition = new Vector3(-1.5f, transform.localPosition.y, transform.localPosition.z);
                startPoint = transform.localPosition.x;
                startTime = Time.time;
            }
        }
    }
    public void StartStretch(float targetPoint,bool needResetPosition)
    {
        canMove = false;
        // A reset puts the hook at local (0, 11, 10) before lowering, so every new cake enters
        // from the same spot.
        if (needResetPosition)
        {
            transform.localPosition = new Vector3(0, 11, 10);
        }
        startTime = Time.time;
        StartCoroutine(Stretch(targetPoint, transform.localPosition.y, needResetPosition));
    }
    IEnumerator Stretch(float targetPoint, float nowPoint, bool needReset)
    {
        float localPositionY = transform.localPosition.y;
        // The loop ends when smooth*elapsed reaches 1 and Lerp returns the target exactly.
        while (Mathf.Abs(localPositionY - targetPoint) > 0.01f)
        {
            float tempY = Mathf.Lerp(nowPoint, targetPoint, smooth*(Time.time-startTime));
            transform.localPosition = new Vector3(transform.localPosition.x, tempY, transform.localPosition.z);
            localPositionY = transform.localPosition.y;
            yield return new WaitForEndOfFrame();
        }
        canMove = true;
        transform.localPosition = new Vector3(transform.localPosition.x, targetPoint, transform.localPosition.z);
        // Only a spawn stretch resumes play: the swing restarts leftward from the current x and
        // the state goes to Game. A rise after a drop leaves the state as it is.
        if (needReset)
        {
            startTime = Time.time;
            direction = -1;
            startPoint = transform.localPosition.x;
            CakeGameManager.instance.gamestate = CakeGameManager.GameState.Game;
        }
    }
    public void SpawnCake()
    {
        // The int overload excludes 3, so the pick is 0, 1 or 2, and cakeList needs at least three
        // prefabs.
        int cakeNumber = Random.Range(0, 3);
        cake = Instantiate(cakeList[cakeNumber], spawnPoint).GetComponent<CakeContrller>();
        cake.transform.localPosition = Vector3.zero;
        cake.transform.localRotation = new Quaternion(0,0,0.7f,0.7f);
        // Both arguments are ints, so randomDistance is 0 to 3 and the y scale shrinks by 0, 0.1,
        // 0.2 or 0.3.
        float randomDistance = Random.Range(0, 4);
        cake.transform.localScale = new Vector3(cake.transform.localScale.x, cake.transform.localScale.y - randomDistance / 10, cake.transform.localScale.z);
        StartStretch(7.5f, true);
    }
    public void Falling()
    {
        cake.SetMove();
        StartCoroutine(DelayStretch());
    }
    IEnumerator DelayStretch()
    {
        // The hook waits 1 second after the release before rising to 11.
        yield return new WaitForSeconds(1);
        StartStretch(11,false);
    }

}
