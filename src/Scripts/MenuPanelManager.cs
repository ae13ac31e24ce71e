/*
 * Menu panel that starts a round with two revivals, either from its button or on Start when the
 * game-over retry has set KeyWord.isAgain. It also toggles the music on or off, saves the choice
 * as IsPlaySound in PlayerPrefs and shows a matching sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanelManager : MonoBehaviour
{
    public Image SoundButtonImage;
    public Sprite[] soundButtonImageList;
    
    // Start is called before the first frame update
    void Start()
    {
        if (KeyWord.instance.isAgain)
        {           
            // Cleared first, so each retry starts a round only once.
            KeyWord.instance.isAgain = false;
            CakeGameManager.instance.revivalNumber = 2;
            CakeGameManager.instance.StartCakeGame();
        }
    }
    private void OnEnable()
    {
        // The saved 0 or 1 indexes the sprite list directly: index 0 is the muted image and index
        // 1 the sound-on image.
        SoundButtonImage.sprite = soundButtonImageList[PlayerPrefs.GetInt("IsPlaySound", 1)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnSoundButtonClick()
    {
        SDK_Manager.instance.ConfuseCode();
        if(PlayerPrefs.GetInt("IsPlaySound",1) == 1)
        {
            SoundButtonImage.sprite = soundButtonImageList[0];
            CakeGameManager.instance.audio.Stop();
            PlayerPrefs.SetInt("IsPlaySound", 0);
        }
        else
        {
            SoundButtonImage.sprite = soundButtonImageList[1];
            CakeGameManager.instance.audio.Play();
            PlayerPrefs.SetInt("IsPlaySound", 1);
        }
    }
    public void StartCakeGameButton()
    {
        CakeGameManager.instance.revivalNumber = 2;
        CakeGameManager.instance.StartCakeGame();
    }
    public void GoToStackGameButton()
    {
        SDK_Manager.instance.ConfuseCode();
        CakeGameManager.instance.GoToStackGame();
    }

}
