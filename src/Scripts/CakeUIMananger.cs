/*
 * Scene singleton that switches among four panels: menu, game, revival and game over. Each Show
 * method activates exactly one panel and deactivates the other three. Panel scripts do their setup
 * in OnEnable, so showing revival starts its countdown and showing game over fills in the floor
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CakeUIMananger : MonoBehaviour
{
    public static CakeUIMananger instance;
    public GameObject MenuPanel;
    public GameObject GamePanel;
    public GameObject RevivalPanel;
    public GameObject GameOverPanel;
    // Start is called before the first frame update
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void MenuShow()
    {
        MenuPanel.SetActive(true);
        GamePanel.SetActive(false);
        RevivalPanel.SetActive(false);
        GameOverPanel.SetActive(false);
    }
    public void GameShow()
    {
        MenuPanel.SetActive(false);
        GamePanel.SetActive(true);
        RevivalPanel.SetActive(false);
        GameOverPanel.SetActive(false);
    }
    public void RevivalShow()
    {
        MenuPanel.SetActive(false);
        GamePanel.SetActive(false);
        RevivalPanel.SetActive(true);
        GameOverPanel.SetActive(false);
    }
    public void GameOverShow()
    {
        MenuPanel.SetActive(false);
        GamePanel.SetActive(false);
        RevivalPanel.SetActive(false);
        GameOverPanel.SetActive(true);

    }
}
