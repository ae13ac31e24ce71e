/*
 * Game-over panel that shows the final floor count each time it is enabled. Its return and retry
 * buttons both close the banner and reload scene 0. Retry also sets KeyWord.isAgain so the menu
 * starts a new round at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverPanelManager : MonoBehaviour
{
    public Text FloorNumberText;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnEnable()
    {
        // If the panel is enabled before CakeManager's Awake has run, the coroutine waits frame by
        // frame for the singleton.
        if(CakeManager.instance != null)
            FloorNumberText.text = CakeManager.instance.cakeList.Count.ToString();
        else
        {
            StartCoroutine(DelayGetCakeMananger());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator DelayGetCakeMananger()
    {
        while(CakeManager.instance == null)
        {
            yield return new WaitForEndOfFrame();
        }
        FloorNumberText.text = CakeManager.instance.cakeList.Count.ToString();
    }
    public void ReturnButton()
    {
        SDK_Manager.instance.CloseBanner();
        SceneManager.LoadScene(0);
    }
    public void AgainButton()
    {
        SDK_Manager.instance.CloseBanner();
        KeyWord.instance.isAgain = true;
        SceneManager.LoadScene(0);

    }
}
