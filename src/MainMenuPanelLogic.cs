/*
 * Handles main menu actions. The looping mode list's item index picks a scene name that is stored
 * on GameMag, one method opens the outfit panel, and another toggles the options panel. Item 0
 * loads its scene directly; items 1 to 3 instead send the player's skin and open the role-change
 * panel.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;

public class MainMenuPanelLogic : MonoBehaviour {

    public void RenderListItem(int index, GObject obj)
    {
        GButton item = obj.asButton;
        item.icon = "ui://MainMenu/Model" + index;
    }

    public void OnClickItem(EventContext eventContext, GList gList)
    {
        GObject gObject = (GObject)eventContext.data;
        int index = gList.GetChildIndex(gObject);
        // The list loops, so the child index is converted to an item index from 0 to 3.
        int itemindex = gList.ChildIndexToItemIndex(index);
        switch(itemindex)
        {
            case 0:
                GameMag._Instant._ModelSceneName = "NewPlayerScene";
                SceneManager.LoadScene("NewPlayerScene");
                break;
            case 1:
                GameMag._Instant._ModelSceneName = "OneAndOneScene";
                ObjectsList._Instance.SendPlayerSkin();
                LoadChangeRole();
                break;
            case 2:
                GameMag._Instant._ModelSceneName = "OneSampleScene";
                ObjectsList._Instance.SendPlayerSkin();
                LoadChangeRole();
                break;
            case 3:
                // Mode 3 does nothing unless GameMag allows entering it.
                if (GameMag._Instant._IsCanEnter3V3)
                {
                    GameMag._Instant._ModelSceneName = "SampleScene";
                    ObjectsList._Instance.SendPlayerSkin();
                    LoadChangeRole();
                }
                break;
        }

    }

    public void ShowClothPanel(Controller controller)
    {
        controller.selectedIndex = 0;
        MainMneuUIManager._Instance.ShowClothPanel();
        ObjectsList._Instance.SendPlayerSkin();

    }

    private void LoadChangeRole()
    {
        MainMneuUIManager._Instance.ShowChangeRolePanel();
    }

    /// <summary>
    /// Options controller page 4 shows the panel and page 0 hides it; FindObjectOfType searches the
    /// scene on each call.
    /// </summary>
    public void ShowOptions(bool isShow)
    {
        if (isShow)
        {
            FindObjectOfType<OptionsPanelManager>().ShowOptionsPanel(4);
        }
        else
        {
            FindObjectOfType<OptionsPanelManager>().ShowOptionsPanel(0);
        }
    }
}
