/*
 * Scene singleton that owns the ordered list of placed cakes, oldest first, and acts on all of
 * them together. It turns physics on or off for a judge, updates the floor count text and rolls
 * the stack back for a revival.
 */
using System.Collections.Generic;
using UnityEngine;

public class CakeManager : MonoBehaviour
{
    public static CakeManager instance;
    public List<CakeContrller> cakeList;
    public HookContrller hook;
    public GamePanelManager gamePanelManager;
    // Start is called before the first frame update
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        SetFloorNumberText();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void StartJugde()
    {
        foreach(var cake in cakeList)
        {
            cake.SetJudeStart();
        }
    }
    public void EndJugde()
    {
        foreach (var cake in cakeList)
        {
            cake.SetJudeClose();
        }
        // Spawning here means every judge that ends without a fall puts the next cake on the hook.
        hook.SpawnCake();
    }
    public void SetFloorNumberText()
    {
        gamePanelManager.FloorNumberText.text = cakeList.Count.ToString();
    }
    public void Revival()
    {
        // Removes the two newest cakes, so 6 cakes become 4. The list needs at least three cakes:
        // two to remove and one left as the camera target.
        for (int i = 0; i < 2; i++)
        {
            CakeContrller cakeContrller = cakeList[cakeList.Count - 1];
            cakeList.Remove(cakeContrller);
            Destroy(cakeContrller.gameObject);
        }
        // isRelive lets the camera move back down to the new top.
        CakeCameraManager.instance.SetPosition(cakeList[cakeList.Count - 1].targetY,true);
        foreach (var cake in cakeList)
        {
            cake.RivivalReset();
        }
        SetFloorNumberText();
    }

}
