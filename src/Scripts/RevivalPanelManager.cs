/*
 * Revival prompt that, each time it is enabled, picks its button sprite from KeyWord.adShow and
 * runs a countdown of CountdownTime seconds. Pressing ADRevival requests the video, removes the
 * two top cakes and restarts the round on the hook. Pressing close, or letting the time run out,
 * shows the game-over screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RevivalPanelManager : MonoBehaviour
{
    public float CountdownTime = 5;
    public GameObject GameOverPanel;
    public Image revivalButtonImage;
    public Sprite[] reivalButtonImageList;
    public Text CountdownText;
    bool close = false;
    bool revival = false;
    // Start is called before the first frame update
    void Start()
    {

    }
    private void OnEnable()
    {
        close = false;
        revival = false;
        if(KeyWord.instance.adShow == "1")
        {
            revivalButtonImage.sprite = reivalButtonImageList[0];
        }
        else
        {
            revivalButtonImage.sprite = reivalButtonImageList[1];
        }
        StartCoroutine(CountTimeToEnd());
    }
    public void CloseButton()
    {
        SDK_Manager.instance.ConfuseCode();
        close = true;
    }
    IEnumerator CountTimeToEnd()
    {
        float time = 0;
        while (time < CountdownTime)
        {
            time += Time.deltaTime;
            // The number shown is the whole seconds left plus 1: 3.4 seconds left shows 4, and a
            // slightly negative remainder shows 1.
            CountdownText.text = (Mathf.Abs((int)(CountdownTime - time)) + 1).ToString();
            yield return new WaitForEndOfFrame();
            // The flags are checked after each frame wait, so a press ends the loop within one
            // frame.
            if(close || revival){
                break;
            }
        }
        if (revival)
        {
            // Revival goes through StartCakeGame again, which shows the banner, spawns a cake on
            // the hook and switches to the game panel.
            CakeGameManager.instance.StartCakeGame();
        }
        else
        {
            CakeGameManager.instance.GoToGameOverStatus();
        }        
    }
    public void ADRevival()
    {
        SDK_Manager.instance.ShowVideoStatic();
        CakeManager.instance.Revival();
        revival = true;
    }
  
    // Update is called once per frame
    void Update()
    {
        
    }
}
