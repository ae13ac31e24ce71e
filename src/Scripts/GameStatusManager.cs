/*
 * Keeps the round's state and sound flag, reachable through Instance from the latest Awake; a
 * missing PlayerPrefs key counts as sound on, and SetGameOver closes the banner before queuing
 * scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStatusManager : MonoBehaviour
{
    public static GameStatusManager Instance;
    public enum GameState
    {
        GAME,
        GAMEOVER,
    }
    public GameState gameState = GameState.GAME;
    public bool isPlaySound;
    public bool isCameraMobile = true;

    private void Awake()
    {
        Instance = this;
        isPlaySound = PlayerPrefs.GetInt("IsPlaySound", 1) == 1;
    }
    //结束这一局,回到菜单
    public void SetGameOver()
    {
        gameState = GameState.GAMEOVER;
        SDK_Manager.instance.CloseBanner();
        SceneManager.LoadScene(0);
    }
}
