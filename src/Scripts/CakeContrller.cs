/*
 * Drives one stacked cake from release until it settles. SetMove, called when the hook drops the
 * cake, reparents it under CakeManager, appends it to cakeList and aims it 1.7 above the previous
 * cake, or at 1 for the first. Update lerps it down while the state is Pause, then StartJudge
 * turns on physics for every cake for a time that grows with the stack. If this cake sinks below
 * its target in that window, or touches Ground, the game goes to GameOver and revival; otherwise
 * CakeManager.EndJugde freezes the stack and spawns the next cake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeContrller : MonoBehaviour
{ 
    /// <summary>
    /// Lerp rate for the drop: t = smooth * seconds since SetMove, so at the default 1 the drop
    /// takes about 1 second.
    /// </summary>
    public float smooth = 1f;
    public float startTime = 0;
    public float startPosition;

    public bool reachPosition = false;
    /// <summary>
    /// Local height under CakeManager where this cake should rest. SetMove sets it; the sink checks
    /// and RivivalReset reuse it.
    /// </summary>
    public float targetY;
    public float targetX;
    Rigidbody theRigidbody;
    bool canMove = false;
    bool canJudge = false;
    bool isBorn = false;
    /// <summary>
    /// Seconds physics stays on after this cake lands, chosen in StartJudge from the stack size.
    /// DelayGameOver also waits on it.
    /// </summary>
    float judgeTime = 0;
    // Start is called before the first frame update
    void Start()
    {
        theRigidbody = GetComponent<Rigidbody>();
        canMove = false;
        canJudge = false;
        isBorn = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Both the drop and the judge run only while the state is Pause, which SetMove sets; any
        // other state freezes them.
        if (canMove&&CakeGameManager.instance.gamestate == CakeGameManager.GameState.Pause)
        {
            // Snaps once within 0.1 of the target, so the lerp never has to land exactly.
            if (Mathf.Abs(transform.localPosition.y - targetY) > 0.1f)
            {
                float positionY = Mathf.Lerp(startPosition,targetY,smooth*(Time.time-startTime));
                transform.localPosition = new Vector3(targetX,positionY,0);
            }
            else
            {
                transform.localPosition = new Vector3(targetX, targetY, 0);
                // The count already includes this cake, because SetMove added it before the drop.
                CakeManager.instance.SetFloorNumberText();
                StartJudge();
            }
        }
        if (canJudge&&CakeGameManager.instance.gamestate==CakeGameManager.GameState.Pause)
        {
            // A sink of more than 0.02 starts the game-over check. Setting GameOver first stops
            // this test from firing again next frame and stops DelayCloseJudgt from ending the
            // judge.
            if (targetY - transform.localPosition.y > 0.02f)
            {
                CakeGameManager.instance.gamestate = CakeGameManager.GameState.GameOver;
                StartCoroutine(DelayGameOver());
            }
        }
    }
    IEnumerator DelayGameOver()
    {
        // Gives physics judgeTime plus 1 second to settle. A cake still more than 0.2 below its
        // target counts as fallen and goes to revival.
        yield return new WaitForSeconds(judgeTime + 1);
        if (CakeGameManager.instance.gamestate == CakeGameManager.GameState.GameOver)
        {
            if(targetY - transform.localPosition.y > 0.2f)
            {
                CakeGameManager.instance.GoToRevivalStatus();
                yield break;
            }            
        }
        // A second check after 2 more seconds uses the same test. A cake that ends within 0.2 of
        // its target is forgiven: the state returns to Pause, the stack freezes and a new cake
        // spawns.
        yield return new WaitForSeconds(2f);
        if (CakeGameManager.instance.gamestate == CakeGameManager.GameState.GameOver)
        {
            if (targetY - transform.localPosition.y > 0.2f)
            {
                CakeGameManager.instance.GoToRevivalStatus();
                yield break;
            }
        }
        CakeGameManager.instance.gamestate = CakeGameManager.GameState.Pause;
        CakeManager.instance.EndJugde();

    }
    IEnumerator DelayCloseJudgt()
    {
        yield return new WaitForSeconds(judgeTime);
        canJudge = false;
        // Ends the judge only if the state is still Pause. Once a sink has moved it to GameOver,
        // DelayGameOver decides what follows.
        if(CakeGameManager.instance.gamestate == CakeGameManager.GameState.Pause)
            CakeManager.instance.EndJugde();
    }
    public void SetJudeStart()
    {
        // Hands every cake to the physics engine so the stack can topple.
        theRigidbody.isKinematic = false;
        theRigidbody.useGravity = true;
        
    }
    public void SetJudeClose()
    {
        // Freezes the cake and clears leftover motion, so it does not keep moving when physics
        // turns on for the next judge; z is reset to 0.
        theRigidbody.isKinematic = true;
        theRigidbody.useGravity = false;
        theRigidbody.velocity = Vector3.zero;
        theRigidbody.angularVelocity = Vector3.zero;
        transform.position = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.localRotation = new Quaternion(-0.5f, 0.5f, 0.5f, 0.5f);
    }
    void StartJudge()
    {
        canMove = false;
        canJudge = true;
        isBorn = true;
        CakeCameraManager.instance.SetPosition(targetY);
        CakeManager.instance.StartJugde();
        // The count includes this cake. The 5th cake gives Count 5 and 2 seconds; the 15th or any
        // later cake gives 4 seconds.
        if (CakeManager.instance.cakeList.Count < 5)
        {
            judgeTime = 1.5f;
            StartCoroutine(DelayCloseJudgt());
        }
        else if(CakeManager.instance.cakeList.Count >= 5 && CakeManager.instance.cakeList.Count < 10)
        {
            judgeTime = 2f;
            StartCoroutine(DelayCloseJudgt());
        }
        else if (CakeManager.instance.cakeList.Count >= 10 && CakeManager.instance.cakeList.Count < 15)
        {
            judgeTime = 3.5f;
            StartCoroutine(DelayCloseJudgt());
        }
        else
        {
            judgeTime = 4f;
            StartCoroutine(DelayCloseJudgt());
        }
    }
    IEnumerator DelayStartSpawSet()
    {
        
        yield return new WaitForSeconds(2);
        if(CakeGameManager.instance.gamestate == CakeGameManager.GameState.Pause)
        {
            theRigidbody.isKinematic = true;
            theRigidbody.useGravity = false;
            theRigidbody.velocity = Vector3.zero;
            theRigidbody.angularVelocity = Vector3.zero;
            transform.position = new Vector3(targetX, targetY, 0);
            transform.localRotation = new Quaternion(-0.5f, 0.5f, 0.5f, 0.5f);
            CakeGameManager.instance.gamestate = CakeGameManager.GameState.Game;            
        }
        
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Only a cake still in its judge window reacts, and only outside GameOver and Menu, so one
        // fall triggers revival once. This path skips the settle wait in DelayGameOver.
        if(collision.gameObject.CompareTag("Ground") && canJudge && CakeGameManager.instance.gamestate != CakeGameManager.GameState.GameOver && CakeGameManager.instance.gamestate != CakeGameManager.GameState.Menu)
        {
            CakeGameManager.instance.gamestate = CakeGameManager.GameState.GameOver;
            CakeGameManager.instance.GoToRevivalStatus();
        }
    }
    public void SetMove()
    {
        startTime = Time.time;
        canMove = true;
        transform.parent = CakeManager.instance.transform;
        // Read after reparenting, so startPosition is in CakeManager's local space, the same space
        // as targetY.
        startPosition = transform.localPosition.y;
        transform.localRotation = new Quaternion(-0.5f, 0.5f, 0.5f, 0.5f);
        targetX = transform.localPosition.x;
        // The first cake aims at 1; each later cake aims at the last listed cake's current height
        // plus 1.7, giving 1, 2.7, 4.4 if none has moved.
        if(CakeManager.instance.cakeList.Count == 0)
            targetY = 1;
        else
            targetY = CakeManager.instance.cakeList[CakeManager.instance.cakeList.Count - 1].transform.localPosition.y + 1.7f;
        // Added before it lands, so the floor count and the next cake's target already include it.
        CakeManager.instance.cakeList.Add(this);
        canMove = true;
        // Pause stops the hook from swinging and from dropping another cake until the judge ends.
        CakeGameManager.instance.gamestate = CakeGameManager.GameState.Pause;
    }
    public void RivivalReset()
    {
        // CakeManager.Revival calls this to put each surviving cake back at its recorded slot,
        // frozen and with the fixed rotation.
        theRigidbody.isKinematic = true;
        theRigidbody.useGravity = false;
        transform.localRotation = new Quaternion(-0.5f, 0.5f, 0.5f, 0.5f);
        transform.localPosition = new Vector3(targetX, targetY, 0);
    }
}
