/*
 * Scene singleton holding the GameState shared by the hook, the cakes and the panels, plus the
 * count of revivals left. It starts or stops the music from the saved IsPlaySound value. Escape
 * triggers the SDK back action on the menu and reloads scene 0 anywhere else. It also moves
 * between the game, revival and game-over screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CakeGameManager : MonoBehaviour
{
    public static CakeGameManager instance;
    public enum GameState
    {
        Menu,
        Game,
        Pause,
        GameOver,
    }
    public GameState gamestate;
    public HookContrller hook;

    public AudioSource audio;
    public int revivalNumber;
    // Start is called before the first frame update
    private void Awake()
    {
        instance = this;
        // IsPlaySound defaults to 1 (on) when it was never saved; MenuPanelManager writes it.
        if(PlayerPrefs.GetInt("IsPlaySound",1) == 1)
        {
            audio.Play();
        }
        else
        {
            audio.Stop();
        }
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(gamestate == GameState.Menu)
            {
                SDK_Manager.instance.OnPressBack();
            }
            //返回键      
            else
            {
                SDK_Manager.instance.CloseBanner();
                SceneManager.LoadScene(0);
            }

        }
    }
    public void StartCakeGame()
    {
        SDK_Manager.instance.ShowBanner();
        hook.SpawnCake();
        CakeUIMananger.instance.GameShow();
    }
    public void GoToStackGame()
    {
        SceneManager.LoadScene(1);
    }
    public void GoToRevivalStatus()
    {
        // Each call spends one revival while any are left and shows the revival panel. At 0 it
        // goes straight to game over, so the 2 that MenuPanelManager sets allow two revivals.
        if(revivalNumber > 0)
        {
            revivalNumber--;
            CakeUIMananger.instance.RevivalShow();
        }
        else
        {
            GoToGameOverStatus();
        }
    }
    public void GoToGameOverStatus()
    {
        SDK_Manager.instance.ShowInsert();
        CakeUIMananger.instance.GameOverShow();
    }
}
