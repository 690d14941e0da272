/*
 * Drives the room panel's weapon and part choices and its matchmaking with the server. For
 * weapons, a looping list is scrolled so that one child sits at the viewport centre.
 * DoSpecialEffect finds that child, enlarges it, records its indices and re-equips the player
 * through ObjectsList, sending each change over NetEvent. The part list is given a different
 * renderer and item count for each part category, and a click on one of its items is routed by
 * _PartIndex to the matching Change method. Joining first asks for the room list, then enters the
 * first open room or creates one. Room-info and fight messages are then handled until the fight
 * scene loads and the listeners are removed.
 */
using System.Collections.Generic;
using System.Xml;
using FairyGUI;
using UnityEngine;

public class RoomPanelLogic : MonoBehaviour
{
    /// <summary>
    /// Selected part category, using the same 0–5 mapping as SwitchItemRenderer and OnIndexBack. It
    /// is set to -1 when the part toggle is deselected, and OnIndexBack then matches no case and
    /// does nothing.
    /// </summary>
    private int _PartIndex;
    /// <summary>
    /// Item index of the chosen weapon, which ChangeWeapon passes to ObjectsList. It differs from
    /// the child index because the virtual looping list recycles its children.
    /// </summary>
    private int _WeaponIndex;
    /// <summary>
    /// Child index of the centred child, which the last and next buttons step from.
    /// </summary>
    private int _CurrentIndex;

    /// <summary>
    /// Set once a join request has been sent or a create has succeeded. It stops the room scan in
    /// RecvGetRoomList early.
    /// </summary>
    private bool IsEnterRoom = false;

    /// <summary>
    /// Room members keyed by username, rebuilt from each room-info reply. Dictionary.Add throws if
    /// the same username appears twice in one reply.
    /// </summary>
    private Dictionary<string, RoleData> _UserDataList = new Dictionary<string, RoleData>();

    private float _Hp;

    /// <summary>
    /// Path returned by ObjectsList.ChangeWeapon. LoadSkillDescription matches it against the type
    /// attribute.
    /// </summary>
    private string _WeaponType = string.Empty;
    //当前Player
    private PlayerOptions _PlayerOptions;

    public bool _IsSetOwn = false;

    private void Awake()
    {
        // Caches PlayerOptions from the first entry of MainMneuUIManager._Player, so that entry
        // must exist by this Awake.
        _PlayerOptions = MainMneuUIManager._Instance._Player[0].GetComponentInChildren<PlayerOptions>();
    }
    public void Start()
    {
        // These listeners stay registered until RecFight removes them through OnClosing.
        AddRoomListenter();
    }

    public void OnClickLastWeaponButton(GList gList)
    {
        // Centres the child to the left of the currently centred one. This relies on _CurrentIndex
        // as last set by DoSpecialEffect.
        DoScrollStep(gList, gList.GetChildAt(_CurrentIndex - 1));
    }

    public void OnClickNextWeaponButton(GList gList)
    {
        DoScrollStep(gList, gList.GetChildAt(_CurrentIndex + 1));
    }

    /// <summary>
    /// Part buttons act as toggles. Selecting one shows the part list (controller page 1) and fills
    /// it for that category. Deselecting hides the list and returns before the list is refilled.
    /// </summary>
    public void OnClickPart(int i, GList gList, Controller controller, GButton gButton)
    {
        if (gButton.selected)
        {
            controller.selectedIndex = 1;
        }
        else
        {
            controller.selectedIndex = 0;
            _PartIndex = -1;
            return;
        }
        _PartIndex = i;
        SwitchItemRenderer(i, gList);
    }

    public void ShowSkillText(Controller controller, GTextField gTextField, int level)
    {
        // level is 1 to 4 as passed by RoomPanelManager, compared as a string against the XML
        // level attribute.
        gTextField.text = LoadSkillDescription(_WeaponType, level.ToString());
        controller.selectedIndex = 1;
    }

    public void QuitSkillText(Controller controller, GTextField gTextField)
    {
        gTextField.text = string.Empty;
        controller.selectedIndex = 0;
    }

    /// <summary>
    /// Deselects every part toggle and hides the part panel. The manager calls this after each
    /// weapon change.
    /// </summary>
    public void OnClickWeapon(GButton[] gButtons, Controller controller)
    {
        for (int i = 0; i < gButtons.Length; i++)
        {
            gButtons[i].selected = false;
        }
        controller.selectedIndex = 0;
    }

    public void OnClickReturnBtn()
    {
        MainMneuUIManager._Instance.ShowMainMenuPanel();
    }

    public void OnClickItem(EventContext eventContext, GList gList)
    {
        // Converts the child index to an item index because children of a virtual list are reused
        // for different items.
        GObject item = (GObject)eventContext.data;

        int index = gList.GetChildIndex(item);
        _WeaponIndex = gList.ChildIndexToItemIndex(index);

        // Scrolling the item to the centre raises onScroll, which runs DoSpecialEffect again and
        // equips the weapon at that position.
        DoScrollStep(gList, item);
    }

    public void DoSpecialEffect(GList gList, GButton superBtn, GLabel gLabel)
    {
        // Viewport centre in list content coordinates; for example, posX 300 and viewWidth 600
        // give mid 600.
        float mid = gList.scrollPane.posX + gList.viewWidth / 2;
        GObject child;
        float cur;
        float diff;
        int index = 0;

        for (int i = 0; i < gList.numChildren; i++)
        {
            child = gList.GetChildAt(i);
            cur = child.x + child.width / 2;

            // A child counts as centred when its centre lies within half of (width + 35) of mid.
            // For example, a 120-wide child passes when its centre is within 77.5 of mid.
            diff = child.width + 35f;

            float diff2 = mid - cur;
            if (Mathf.Abs(diff2) < diff * 0.5f)
            {
                child.SetScale(1.2f, 1.2f);
                // Takes the third '/'-separated segment of the child's icon path as the file name
                // for both icons. This needs icon paths with at least three segments.
                superBtn.icon = "Textures/SuperBulletIcon/" + child.icon.Split('/')[2];
                gLabel.icon = "ui://Team/" + child.icon.Split('/')[2];
                // If no child falls inside the window, index stays 0 and item 0 is equipped.
                index = gList.ChildIndexToItemIndex(i);
                _CurrentIndex = i;
            }
            else
            {
                child.SetScale(1, 1);
            }
        }
        _WeaponIndex = index;
        // Runs on every call, so each scroll event re-equips the weapon.
        ChangeWeapon();
    }

    public void OnClickPartItem(EventContext eventContext, GList gList)
    {
        GObject item = (GObject)eventContext.data;
        int index = gList.GetChildIndex(item);
        // Item index, not child index, is passed on, for the same recycling reason as in
        // OnClickItem.
        int itemindex = gList.ChildIndexToItemIndex(index);
        OnIndexBack(itemindex);
    }

    /// <summary>
    /// These renderers are handed to the lists as itemRenderer delegates and forward each slot to
    /// ObjectsList.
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

    public void ItemItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.ItemItemRenderer(index, gObject);
    }

    private void ChangeWeapon()
    {
        // The old weapon object is destroyed first, so only the newly created weapon stays
        // attached.
        if (_PlayerOptions._PlayerParts._Weapon != null)
        {
            Destroy(_PlayerOptions._PlayerParts._Weapon.gameObject);
        }

        // In OneSampleScene no weapon is created, and "Empty_Weapon" is sent instead of a path.
        if (GameMag._Instant._ModelSceneName == "OneSampleScene")
        {
            NetEvent._Instant.SendData("PlayerWeapon", "Empty_Weapon");
        }
        else
        {
            string path = ObjectsList._Instance.ChangeWeapon(_WeaponIndex, _PlayerOptions);
            NetEvent._Instant.SendData("PlayerWeapon", path);
            _WeaponType = path;
            // Switches the player to the idle animation of the new weapon type.
            _PlayerOptions.GetComponent<ChangeAni>().ChangeIdle();
        }
    }

    private void ChangeSkin(int index)
    {
        string path = ObjectsList._Instance.ChangeSkin(index, _PlayerOptions);
        NetEvent._Instant.SendData("PlayerSkin", path);
    }

    private void ChangeFace(int index)
    {
        string path = ObjectsList._Instance.ChangeFace(index, _PlayerOptions);
        NetEvent._Instant.SendData("PlayerFace", path);
    }

    private void ChangeHair(int index)
    {
        string path = ObjectsList._Instance.ChangeHair(index, _PlayerOptions);
        NetEvent._Instant.SendData("PlayerHair", path);
        // Equipping hair sends an empty hat. ChangeHat clears hair and the over-head accessory,
        // and ChangeOverHeadAcc clears the hat, so these slots replace one another over the
        // network.
        NetEvent._Instant.SendData("PlayerHat", string.Empty);
    }

    private void ChangeHat(int index)
    {
        string path = ObjectsList._Instance.ChangeHat(index, _PlayerOptions);
        NetEvent._Instant.SendData("PlayerHat", path);
        NetEvent._Instant.SendData("PlayerOverHeadAcc", string.Empty);
        NetEvent._Instant.SendData("PlayerHair", string.Empty);
    }

    private void ChangeBackAcc(int index)
    {
        string path = ObjectsList._Instance.ChangeBackAcc(index, _PlayerOptions);
        NetEvent._Instant.SendData("PlayerBackAcc", path);
    }

    private void ChangeOverHeadAcc(int index)
    {
        string path = ObjectsList._Instance.ChangeOverHeadAcc(index, _PlayerOptions);
        NetEvent._Instant.SendData("PlayerOverHeadAcc", path);
        NetEvent._Instant.SendData("PlayerHat", string.Empty);
    }

    private void ChangeArmRUAcc(int index)
    {
        string path = ObjectsList._Instance.ChangeArmRUAcc(index, _PlayerOptions);
        NetEvent._Instant.SendData("PlayerArmRUAcc", path);
    }

    private void ChangeItem(int index)
    {
        // Only applied locally; nothing is sent over NetEvent.
        ObjectsList._Instance.ChangeItem(index);
    }

    public string LoadSkillDescription(string type, string level)
    {
        // Loads and parses the SkillDescription resource on every call. It expects a skills root
        // whose elements carry a type attribute, with child elements that carry a level attribute,
        // and returns the first matching text or an empty string.
        var document = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load("SkillDescription", typeof(TextAsset));
        document.LoadXml(textAsset.text);
        XmlNodeList nodes = document.SelectSingleNode("skills").ChildNodes;
        foreach (XmlElement node in nodes)
        {
            if (node.GetAttribute("type") == type)
            {
                foreach (XmlElement child in node)
                {
                    if (child.GetAttribute("level") == level)
                    {
                        return child.InnerText + "";
                    }
                }
            }

        }
        return string.Empty;
    }

    private void DoScrollStep(GList gList, GObject gObject)
    {
        // g is the viewport centre minus the object's centre. Setting scrollStep to |g| makes a
        // single animated step land the object at the centre. For example, mid 600 and centre 755
        // give g -155 and ScrollRight by 155; within ±1 no scroll happens.
        float g = (gList.scrollPane.posX + gList.viewWidth / 2) - (gObject.x + gObject.width / 2);
        gList.scrollPane.scrollStep = Mathf.Abs(g);
        if (g > 1)
        {
            gList.scrollPane.ScrollLeft(1, true);
        }
        else if (g < -1)
        {
            gList.scrollPane.ScrollRight(1, true);
        }
    }

    private void SlideList(GList gList)
    {
        // Item before the current weapon, wrapping round: index 0 with 8 items gives 7.
        int index = _WeaponIndex - 1;
        if (index < 0)
        {
            index = gList.numItems - 1;
        }
        gList.ScrollToView(index);
    }

    private void SwitchItemRenderer(int index, GList gList)
    {
        switch (index)
        {
            case 0:
                // itemRenderer is assigned before numItems because setting numItems makes the
                // virtual list render with the current delegate. An index outside 0–5 leaves the
                // list unchanged.
                gList.itemRenderer = HatItemRenderer;
                gList.numItems = ObjectsList._Instance._HatPrefab.Count;
                break;
            case 1:
                gList.itemRenderer = HairItemRenderer;
                gList.numItems = ObjectsList._Instance._HairPrefab.Count;
                break;
            case 2:
                gList.itemRenderer = FaceItemRenderer;
                gList.numItems = ObjectsList._Instance._FaceMaterials.Count;
                break;
            case 3:
                gList.itemRenderer = ClothItemRenderer;
                gList.numItems = ObjectsList._Instance._SkinMaterials.Count;
                break;
            case 4:
                gList.itemRenderer = AccItemRenderer;
                gList.numItems = ObjectsList._Instance._AccPrefab.Count;
                break;
            case 5:
                gList.itemRenderer = ItemItemRenderer;
                gList.numItems = ObjectsList._Instance._ItemPrefab.Count;
                break;
        }
    }

    private void OnIndexBack(int itemindex)
    {
        // Same category numbers as SwitchItemRenderer; category 3 fills from skin materials and so
        // applies a skin.
        switch (_PartIndex)
        {
            case 3:
                ChangeSkin(itemindex);
                break;
            case 2:
                ChangeFace(itemindex);
                break;
            case 1:
                ChangeHair(itemindex);
                break;
            case 0:
                ChangeHat(itemindex);
                break;
            case 5:
                ChangeItem(itemindex);
                break;
            case 4:
                ChangeAcc(itemindex);
                break;
        }
    }

    private void ChangeAcc(int itemindex)
    {
        // Item 0 is applied to all three accessory slots at once.
        if (itemindex == 0)
        {
            ChangeBackAcc(itemindex);
            ChangeOverHeadAcc(itemindex);
            ChangeArmRUAcc(itemindex);
            return;
        }

        // The prefab name prefix before the first '_' picks the slot; for example, "BackAcc_x"
        // goes to ChangeBackAcc. An unknown prefix does nothing.
        switch (ObjectsList._Instance._AccPrefab[itemindex].name.Split('_')[0])
        {
            case "BackAcc":
                ChangeBackAcc(itemindex);
                break;
            case "OverHeadAcc":
                ChangeOverHeadAcc(itemindex);
                break;
            case "ArmRU":
                ChangeArmRUAcc(itemindex);
                break;
        }
    }

    //点击确定按钮，加入房间
    public void OnClickSureEnterRoom()
    {
        // Every mode except OneSampleScene needs an equipped weapon before joining; otherwise a
        // tip is shown.
        if (_PlayerOptions._PlayerParts._Weapon == null && (GameMag._Instant._ModelSceneName != "OneSampleScene"))
        {
            TipUIPanel._Instance.ShowTip("武器不可为空");
            return;
        }

        // Mode codes are OneSampleScene 1, OneAndOneScene 2 and SampleScene 3, with 0 for any
        // other scene. The create and join requests repeat this mapping but add no int for other
        // scenes.
        int modeCode = 0;
        switch (GameMag._Instant._ModelSceneName)
        {
            case "OneSampleScene":
                modeCode = 1;
                break;
            case "SampleScene":
                modeCode = 3;
                break;
            case "OneAndOneScene":
                modeCode = 2;
                break;
        }
        NetEvent._Instant.SendData(RecvGetRoomList, "GetRoomList", _Hp, modeCode);
    }

    //服务器返回房间列表
    public void RecvGetRoomList(ProtocolBase protocol)
    {
        // Reset so that a flag left over from an earlier attempt does not end this scan.
        IsEnterRoom = false;
        ProtocolBytes protocols = (ProtocolBytes)protocol;
        int start = 0;
        // The reply holds the protocol name, the room count, then playerCount and status for each
        // room. Each read advances start, so the order must match.
        string protoName = protocols.GetString(start, ref start);
        int count = protocols.GetInt(start, ref start);

        if (count == 0)
        {
            ProtocolBytes request = new ProtocolBytes();
            request.AddString("CreateRoom");
            switch (GameMag._Instant._ModelSceneName)
            {
                case "OneSampleScene":
                    request.AddInt(1);
                    break;
                case "SampleScene":
                    request.AddInt(3);
                    break;
                case "OneAndOneScene":
                    request.AddInt(2);
                    break;
            }
            NetMgr._SrvConn.Send(request, OnCreateRoomBack);
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                int playerCount = protocols.GetInt(start, ref start);
                int status = protocols.GetInt(start, ref start);
                // GenerateRoomUnit sets IsEnterRoom when it sends a join, so the first joinable
                // room ends the scan. The room index is its position in this reply.
                GenerateRoomUnit(i, playerCount, status);

                if (IsEnterRoom)
                {
                    return;
                }
            }

            // Reached only when no room qualified, so a new room is created instead.
            if (!IsEnterRoom)
            {
                ProtocolBytes request = new ProtocolBytes();
                request.AddString("CreateRoom");
                switch (GameMag._Instant._ModelSceneName)
                {
                    case "OneSampleScene":
                        request.AddInt(1);
                        break;
                    case "SampleScene":
                        request.AddInt(3);
                        break;
                    case "OneAndOneScene":
                        request.AddInt(2);
                        break;
                }
                NetMgr._SrvConn.Send(request, OnCreateRoomBack);
            }
        }
    }
    //创建房间
    public void OnCreateRoomBack(ProtocolBase protocol)
    {
        ProtocolBytes protocols = (ProtocolBytes)protocol;
        int start = 0;
        string proName = protocols.GetString(start, ref start);
        int result = protocols.GetInt(start, ref start);

        if (result == 0)
        {
            IsEnterRoom = true;
            // Unity SendMessage calls EnterRoom on the components of this GameObject, which
            // RoomPanelManager handles. The GetRoomInfo reply then reaches RecvGetRoomInfo through
            // the listener.
            SendMessage("EnterRoom");
            NetEvent._Instant.SendData("GetRoomInfo");
        }
        else
        {
            TipUIPanel._Instance.ShowTip("创建房间失败");
        }
    }
    //加入房间
    public void GenerateRoomUnit(int roomIndex, int playerCount, int status)
    {
        // A room is joinable when its status is 1 and it has fewer than 6 players. IsEnterRoom is
        // set when the request is sent, before any reply arrives.
        if (status == 1 && playerCount < 6)
        {
            IsEnterRoom = true;
            ProtocolBytes request = new ProtocolBytes();
            request.AddString("EnterRoom");
            request.AddInt(roomIndex);

            switch (GameMag._Instant._ModelSceneName)
            {
                case "OneSampleScene":
                    request.AddInt(1);
                    break;
                case "SampleScene":
                    request.AddInt(3);
                    break;
                case "OneAndOneScene":
                    request.AddInt(2);
                    break;
            }
            NetMgr._SrvConn.Send(request, OnJoinBack);
        }
    }

    public void OnJoinBack(ProtocolBase protocol)
    {
        ProtocolBytes protocols = (ProtocolBytes)protocol;
        int start = 0;
        string proName = protocols.GetString(start, ref start);
        int result = protocols.GetInt(start, ref start);

        // A nonzero result changes nothing and shows no tip.
        if (result == 0)
        {
            SendMessage("EnterRoom");
            NetEvent._Instant.SendData("GetRoomInfo");
        }

    }

    //查询返回
    private void AddRoomListenter()
    {
        NetMgr._SrvConn._MsgDist.AddListener("GetRoomInfo", RecvGetRoomInfo);
        NetMgr._SrvConn._MsgDist.AddListener("Fight", RecFight);
    }


    private void OnClosing()
    {
        NetMgr._SrvConn._MsgDist.DelListenter("GetRoomInfo", RecvGetRoomInfo);
        NetMgr._SrvConn._MsgDist.DelListenter("Fight", RecFight);
    }


    private void RecFight(ProtocolBase protocol)
    {
        // Removes both listeners added in Start before the fight scene is loaded.
        OnClosing();

        SMGameEnvironment.Instance.SceneManager.LoadScreen(GameMag._Instant._ModelSceneName);
    }

    public void RecvGetRoomInfo(ProtocolBase protocol)
    {
        // Clears the member list and resets all six name slots, three per team, to the waiting
        // text before refilling them.
        _UserDataList.Clear();
        for (int i = 0; i < 3; i++)
        {
            ClientEvent.SendMsg("SetInfo", new Msg("Own", i, "等待中"));
        }
        for (int i = 0; i < 3; i++)
        {
            ClientEvent.SendMsg("SetInfo", new Msg("Other", i, "等待中"));
        }
        ProtocolBytes protocols = (ProtocolBytes)protocol;
        int start = 0;
        string protoName = protocols.GetString(start, ref start);
        int count = protocols.GetInt(start, ref start);

        // Each record holds the username, team, three level ints and the weapon name. Only
        // username and team are kept, but every field must be read to advance start.
        for (int i = 0; i < count; i++)
        {
            string username = protocols.GetString(start, ref start);
            int team = protocols.GetInt(start, ref start);
            int atkLevel = protocols.GetInt(start, ref start);
            int ammoLevel = protocols.GetInt(start, ref start);
            int hpLevel = protocols.GetInt(start, ref start);
            string weaponName = protocols.GetString(start, ref start);

            RoleData data = new RoleData();
            data.SetData(username, team);
            _UserDataList.Add(username, data);
        }
        // Team 1 fills Own slots and team 2 fills Other slots, each counting from 0 in dictionary
        // order. HandleMsg writes these into three-element arrays.
        int indexone = 0, indextwo = 0;
        foreach (KeyValuePair<string, RoleData> item in _UserDataList)
        {
            if (item.Value._Team == 1)
            {
                ClientEvent.SendMsg("SetInfo", new Msg("Own", indexone, item.Value._UserName));
                indexone++;
            }
            else if (item.Value._Team == 2)
            {
                ClientEvent.SendMsg("SetInfo", new Msg("Other", indextwo, item.Value._UserName));
                indextwo++;
            }
        }

        // In the two single-player modes a fight is requested as soon as the room holds two
        // players. SampleScene waits for StartGame instead.
        if (count == 2 && GameMag._Instant._ModelSceneName == "OneSampleScene")
        {
            NetEvent._Instant.SendData("StartFight", 1);
        }
        else if (count == 2 && GameMag._Instant._ModelSceneName == "OneAndOneScene")
        {
            NetEvent._Instant.SendData("StartFight", 2);
        }
    }

    public void StartGame()
    {
        // Sends 3, the SampleScene mode code.
        NetEvent._Instant.SendData("StartFight", 3);
    }

    public void OnLeaveRoom()
    {
        NetEvent._Instant.SendData(OnLeaveRoomBack, "LeaveRoom");
    }

    public void OnLeaveRoomBack(ProtocolBase protocolBase)
    {
        ProtocolBytes protocols = (ProtocolBytes)protocolBase;
        int start = 0;
        // The reply holds the protocol name, the leaving username and the result.
        string protoName = protocols.GetString(start, ref start);
        string username = protocols.GetString(start, ref start);
        int result = protocols.GetInt(start, ref start);

        if (result == 0)
        {
            _UserDataList.Remove(username);
            // Calls LeaveRoom on RoomPanelManager by name, which resets the room view and returns
            // to the main menu.
            SendMessage("LeaveRoom");
        }
    }

}
