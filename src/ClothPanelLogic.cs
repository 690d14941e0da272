/*
 * Drives the outfit editor. A top-level category button sets _PartIndex, and a sub-part button
 * combines it into a "category_subpart" path string. That path picks both the catalogue that the
 * shared virtual list renders and the Change method that a clicked list item calls. Item rendering
 * and the swap on the player model are delegated to the ObjectsList singleton, and each swap
 * result is sent through NetEvent under a named key. OnClickDownPart must run before OnClickPart
 * or OnClickItem, because it sets the shared index and path they read.
 */
using UnityEngine;
using FairyGUI;
using System;

public class ClothPanelLogic : MonoBehaviour
{
    /// <summary>
    /// Selected top-level category, read only when OnClickPart builds a new path.
    /// </summary>
    private int _PartIndex;
    /// <summary>
    /// Path of the form "category_subpart", such as "0_1"; OnIndexBack switches on it, so a path
    /// with no matching case, such as "1_1", makes item clicks do nothing.
    /// </summary>
    private string _PartPath;

    private PlayerOptions _PlayerOptions;



    public void Awake()
    {
        // Takes the PlayerOptions from the first preview player, so MainMneuUIManager's Awake must
        // already have set _Instance.
        _PlayerOptions = MainMneuUIManager._Instance._Player[0].GetComponentInChildren<PlayerOptions>();
    }

    /// <summary>
    /// Destroys any equipped weapon and applies item 0 to every other slot; each Change call also
    /// sends its result over the network.
    /// </summary>
    public void ReSetPart()
    {
        if (_PlayerOptions._PlayerParts._Weapon != null)
        {
            Destroy(_PlayerOptions._PlayerParts._Weapon.gameObject);
            _PlayerOptions._PlayerParts._Weapon = null;
        }
        ChangeSkin(0);
        ChangeFace(0);
        ChangeHair(0);
        ChangeHat(0);
        ChangeBackAcc(0);
        ChangeOverHeadAcc(0);
    }

    public void QuitClothPanel(Controller controller)
    {
        controller.selectedIndex = 0;
        MainMneuUIManager._Instance.ShowMainMenuPanel();
    }

    public void OnClickDownPart(Controller controller, int index, GButton[] gButtons, GList gList)
    {
        // ShowPartText also retitles the sub-part buttons and loads the category's first catalogue
        // into the list.
        controller.selectedIndex = index;
        ShowPartText(gButtons, index, gList);
        _PartIndex = index;
        // Resets the path to sub-part 0 so item clicks match the first sub-part button, which is
        // marked selected below.
        _PartPath = _PartIndex.ToString() + "_0";

        gList.scrollPane.SetPercY(0, false);
        gButtons[0].selected = true;

    }

    public void OnClickPart(int index, GList gList)
    {
        gList.scrollPane.SetPercY(0, false);
        // For example, category 0 with sub-part 1 gives "0_1", which shows the hat catalogue
        // (renderer 1).
        _PartPath = _PartIndex.ToString() + "_" + index.ToString();
        // These cases mirror OnIndexBack's cases, so the list shown and the slot changed stay
        // consistent; categories 1 and 2 both use the skin catalogue.
        switch (_PartPath)
        {
            case "0_0":
                RefreshItemRenderer(0, gList);
                break;
            case "0_1":
                RefreshItemRenderer(1, gList);
                break;
            case "0_2":
                RefreshItemRenderer(2, gList);
                break;
            case "1_0":
                RefreshItemRenderer(3, gList);
                break;
            case "2_0":
                RefreshItemRenderer(3, gList);
                break;
            case "3_0":
                RefreshItemRenderer(4, gList);
                break;
            case "4_0":
                RefreshItemRenderer(5, gList);
                break;
        }
    }



    public void OnClickItem(EventContext eventContext, GList gList)
    {
        GObject gObject = (GObject)eventContext.data;
        // The list is virtual, so the index of the recycled child is mapped back to its data index
        // before use.
        int index = gList.GetChildIndex(gObject);
        int itemindex = gList.ChildIndexToItemIndex(index);
        OnIndexBack(itemindex);


    }

    /// <summary>
    /// These wrappers match the list's item renderer signature, so RefreshItemRenderer can assign
    /// them to the list.
    /// </summary>
    public void WeaponItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.WeaponItemRenderer(index, gObject);
    }

    public void HatItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.HatItemRenderer(index, gObject);
    }

    public void HairItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.HairItemRenderer(index, gObject);
    }

    public void FaceItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.FaceItemRenderer(index, gObject);
    }

    public void ClothItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.ClothItemRenderer(index, gObject);
    }

    public void AccItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.AccItemRenderer(index, gObject);
    }

    private void ChangeWeapon(int itemindex)
    {
        ObjectsList._Instance.ChangeWeapon(itemindex,_PlayerOptions);
    }

    private void ChangeSkin(int itemindex)
    {
        // The string returned by ObjectsList becomes the value sent under the "PlayerSkin" key.
        string temp = ObjectsList._Instance.ChangeSkin(itemindex,_PlayerOptions);
        NetEvent._Instant.SendData("PlayerSkin", temp);
    }

    private void ChangeFace(int itemindex)
    {
        string temp = ObjectsList._Instance.ChangeFace(itemindex,_PlayerOptions);
        NetEvent._Instant.SendData("PlayerFace", temp);
    }
    private void ChangeHair(int itemindex)
    {
        string temp = ObjectsList._Instance.ChangeHair(itemindex,_PlayerOptions);
        NetEvent._Instant.SendData("PlayerHair", temp);
        // Hair and hat are exclusive in what is sent: choosing a hair also sends an empty
        // PlayerHat value.
        NetEvent._Instant.SendData("PlayerHat", string.Empty);
    }

    private void ChangeHat(int itemindex)
    {
        string temp = ObjectsList._Instance.ChangeHat(itemindex,_PlayerOptions);
        NetEvent._Instant.SendData("PlayerHat", temp);
        // Choosing a hat likewise sends empty values for the over-head accessory and the hair.
        NetEvent._Instant.SendData("PlayerOverHeadAcc", string.Empty);
        NetEvent._Instant.SendData("PlayerHair", string.Empty);

    }
    private void ChangeBackAcc(int itemindex)
    {
        string temp = ObjectsList._Instance.ChangeBackAcc(itemindex,_PlayerOptions);
        NetEvent._Instant.SendData("PlayerBackAcc", temp);
    }
    private void ChangeOverHeadAcc(int itemindex)
    {
        string temp = ObjectsList._Instance.ChangeOverHeadAcc(itemindex,_PlayerOptions);
        NetEvent._Instant.SendData("PlayerOverHeadAcc", temp);
        // An over-head accessory clears the sent hat value in the same way.
        NetEvent._Instant.SendData("PlayerHat", string.Empty);

    }
    private void ChangeArmRUAccAcc(int itemindex)
    {
    }



    /// <summary>
    /// Titles the sub-part buttons for the chosen category and loads its first catalogue; only
    /// category 0 sets three titles.
    /// </summary>
    private void ShowPartText(GButton[] gButtons, int index, GList gList)
    {
        switch (index)
        {
            case 0:
                gButtons[0].title = "发型";
                gButtons[1].title = "帽子";
                gButtons[2].title = "表情";
                RefreshItemRenderer(0, gList);
                break;
            case 1:
                gButtons[0].title = "上身";
                RefreshItemRenderer(3, gList);
                break;
            case 2:
                gButtons[0].title = "下身";
                RefreshItemRenderer(3, gList);
                break;
            case 3:
                gButtons[0].title = "配饰";
                RefreshItemRenderer(4, gList);
                break;
            case 4:
                gButtons[0].title = "武器";
                RefreshItemRenderer(5, gList);
                break;
        }
    }

    /// <summary>
    /// Maps catalogue numbers 0 to 5 to an item renderer and an item count from ObjectsList; any
    /// other number leaves the list unchanged.
    /// </summary>
    public void RefreshItemRenderer(int i, GList gList)
    {
        switch (i)
        {
            case 0:
                gList.itemRenderer = (HairItemRenderer);
                gList.numItems = ObjectsList._Instance._HairPrefab.Count;
                break;
            case 1:
                gList.itemRenderer = (HatItemRenderer);
                gList.numItems = ObjectsList._Instance._HatPrefab.Count;
                break;
            case 2:
                gList.itemRenderer = (FaceItemRenderer);
                gList.numItems = ObjectsList._Instance._FaceMaterials.Count;
                break;
            case 3:
                gList.itemRenderer = (ClothItemRenderer);
                gList.numItems = ObjectsList._Instance._SkinMaterials.Count;
                break;
            case 4:
                gList.itemRenderer = (AccItemRenderer);
                gList.numItems = ObjectsList._Instance._AccPrefab.Count;
                break;
            case 5:
                gList.itemRenderer = (WeaponItemRenderer);
                gList.numItems = ObjectsList._Instance._WeaponPrefab.Count;
                break;

        }
    }

    private void OnIndexBack(int itemindex)
    {
        // The path set by OnClickDownPart or OnClickPart decides which slot the clicked item goes
        // to.
        switch (_PartPath)
        {
            case "0_0":
                ChangeHair(itemindex);
                break;
            case "0_1":
                ChangeHat(itemindex);
                break;
            case "0_2":
                ChangeFace(itemindex);
                break;
            case "1_0":
                ChangeSkin(itemindex);
                break;
            case "2_0":
                ChangeSkin(itemindex);
                break;
            case "3_0":
                ChangeAcc(itemindex);
                break;
            case "4_0":
                ChangeWeapon(itemindex);
                break;
        }

    }

    /// <summary>
    /// Item 0 clears both accessory slots. Other items are routed by the part of the prefab name
    /// before the first underscore, so "BackAcc_x" goes to ChangeBackAcc, and a prefix with no case
    /// does nothing.
    /// </summary>
    private void ChangeAcc(int itemindex)
    {
        if (itemindex == 0)
        {
            ChangeBackAcc(itemindex);
            ChangeOverHeadAcc(itemindex);
            return;
        }
        switch (ObjectsList._Instance._AccPrefab[itemindex].name.Split('_')[0])
        {

            case "BackAcc":
                ChangeBackAcc(itemindex);
                break;
            case "OverHeadAcc":
                ChangeOverHeadAcc(itemindex);
                break;
            case "ArmRUAcc":
                ChangeOverHeadAcc(itemindex);
                break;
        }
    }
}
