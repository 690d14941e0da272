/*
 * Drives the login and registration screen. Start binds the buttons, finds the inputs and refills
 * the login fields from PlayerPrefs. Login and register each validate input locally, connect if
 * the connection is not already open, then send a ProtocolBytes message of command name, user
 * name, password and client version, with a callback that reads back a name string and an integer
 * result. Result 0 goes on (to the main menu, or back to page 0 after registering), 2 shows the
 * version panel once the fade ends, and anything else shows an error tip. The LoginController
 * index picks the page: 1 login, 2 register, 0 the page Return leads to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System.Text.RegularExpressions;
public class LoginScene : MonoBehaviour {

    GComponent _LoginCom;
    Controller _Con;
    GTextInput _UserNameLogin;
    GTextInput _PassWordLogin;
    GTextInput _UserNameRegist;
    GTextInput _PassWordRegist;
    GTextInput _RePassWordRegist;
    Controller _ShowVersionCon;
    /// <summary>
    /// Sent as a float with every login and register request; a reply result of 2 is answered by
    /// showing the version panel.
    /// </summary>
    float _Version = 0.1f;
    /// <summary>
    /// Used by both login and register only when no connection is open yet; being public, a value
    /// set in the Inspector replaces this default.
    /// </summary>
    public string _Host = "203.0.113.10";
    public int _Port = 6688;
    Transition _FadeInOut;//过度
    SMSceneManager _SMSceneManager;
    SMILevelProgress _LevelProgress;

    /// <summary>
    /// Handed to GameMag just before the main menu scene loads.
    /// </summary>
    public bool _IsEnter3v3;

    void Start () {
        _SMSceneManager = SMGameEnvironment.Instance.SceneManager;
        _LevelProgress = _SMSceneManager.UnmodifiableLevelProgress;
        _LoginCom = GetComponent<UIPanel>().ui;
        _LoginCom.GetChild("ToLoginButton").asButton.onClick.Add(OnToLoginButtonClick);
        _LoginCom.GetChild("ToRegistButton").asButton.onClick.Add(OnToRegistButtonButtonClick);
        _LoginCom.GetChild("QuitButton").asButton.onClick.Add(OnQuitButtonClick);
        // ReturnButton0 and ReturnButton1 share one handler that goes back to page 0.
        for(int i = 0; i < 2; i++) {
            _LoginCom.GetChild("ReturnButton"+i.ToString()).asButton.onClick.Add(OnReturnButtonClick);
        }
        _LoginCom.GetChild("LoginButton").asButton.onClick.Add(OnLoginButtonClick);
        _LoginCom.GetChild("RegistButton").asButton.onClick.Add(OnRegistButtonClick);
        _Con = _LoginCom.GetController("LoginController");
        _UserNameLogin = _LoginCom.GetChild("UserNameLogin").asTextInput;
        _PassWordLogin = _LoginCom.GetChild("PassWordLogin").asTextInput;
        _UserNameRegist = _LoginCom.GetChild("UserNameRegist").asTextInput;
        _PassWordRegist = _LoginCom.GetChild("PassWordRegist").asTextInput;
        _RePassWordRegist = _LoginCom.GetChild("RePassWordRegist").asTextInput;

        // Fills the login inputs with the values stored at the last login that reached the send
        // step, whether or not that login succeeded.
        if (PlayerPrefs.HasKey("name"))
        {
            _UserNameLogin.text = PlayerPrefs.GetString("name");
        }
        if (PlayerPrefs.HasKey("password"))
        {
            _PassWordLogin.text = PlayerPrefs.GetString("password");
        }

        _ShowVersionCon = _LoginCom.GetController("ShowVersion");
        _FadeInOut = _LoginCom.GetTransition("FadeInOut");
    }
    public IEnumerator  ShowVersionIE(int index)//版本号验证
    {
        // Waits for the fade transition to stop playing so the version page is not switched in
        // mid-fade.
        yield return new WaitUntil(()=> {//等待过度动画播放完毕
            return !_FadeInOut.playing;
        });
        _ShowVersionCon.selectedIndex = index;
    }
    private void OnLoginButtonClick() {
        AudioManager._Instance.OnClickSoundEffect("Click");
        string inputString=string.Empty;
        // Both empty checks always run and their messages are joined, so one tip can report both
        // problems.
        if(string.IsNullOrEmpty( _UserNameLogin.text)){
            inputString += "用户名不能为空；";
        }
        if (string.IsNullOrEmpty(_PassWordLogin.text)){
            inputString += "密码不能为空；";
        }
        if (inputString != string.Empty) {
            TipUIPanel._Instance.ShowTip(inputString);
            return;
        }
        // A fresh ProtocolBytes becomes the connection's protocol before each new connect; if
        // Connect returns false the request is dropped with a tip.
        if (NetMgr._SrvConn._Status != Connection.Status.Connected) {
            NetMgr._SrvConn._Protocol = new ProtocolBytes();
            if (!NetMgr._SrvConn.Connect(_Host, _Port)) {
                TipUIPanel._Instance.ShowTip("连接服务器失败！");
                return;
            }
        }
        // Credentials are stored before any reply arrives, so they are kept even when the server
        // rejects them.
        PlayerPrefs.SetString("name",_UserNameLogin.text);
        PlayerPrefs.SetString("password", _PassWordLogin.text);
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.AddString("Login");
        protocol.AddString(_UserNameLogin.text);
        protocol.AddString(_PassWordLogin.text);
        protocol.AddFloat(_Version);
        Debug.Log("发送：Login");
        NetMgr._SrvConn.Send(protocol, OnLoginBack);
        
    }
    public void OnLoginBack(ProtocolBase protocol) {
       
        ProtocolBytes protocolBytes = (ProtocolBytes)protocol;
        // GetString and GetInt advance start by ref, so the name string has to be read first to
        // reach the integer result behind it; pName is not used afterwards.
        int start = 0;
        string pName = protocolBytes.GetString(start, ref start);
        int result = protocolBytes.GetInt(start, ref start);
        if (result == 0) {
            TipUIPanel._Instance.ShowTip("登录成功！");
            // The id is taken from the input box, not from the name in the reply.
            GameMag._Instant._Id = _UserNameLogin.text;
            ToMainMenu();
        }else if(result == 2) {
            StartCoroutine( ShowVersionIE(1));
        }
        else {
            TipUIPanel._Instance.ShowTip("用户名或密码错误,请重新输入。");
        }

    }
    private void OnRegistButtonClick() {
        AudioManager._Instance.OnClickSoundEffect("Click");
        string inputString = string.Empty;
        if (string.IsNullOrEmpty(_UserNameRegist.text)) {
            inputString += "用户名不能为空；";
        }
        if (string.IsNullOrEmpty(_PassWordRegist.text)) {
            inputString += "密码不能为空；";
        }
        // Every check runs even after one fails; an empty user name, for example, adds both the
        // empty message and the illegal-character message, because IsNumAndEnCh needs at least one
        // character.
        if (_PassWordRegist.text != _RePassWordRegist.text) {
            inputString += "密码不一致；";
        }
        // For example "user1" passes, while "user_1" fails because the underscore is not in
        // [A-Za-z0-9].
        if(!IsNumAndEnCh(_UserNameRegist.text) || !IsNumAndEnCh(_PassWordRegist.text)) {
            inputString += "存在非法字符；";
        }
        // Text that passed the ASCII-only check above cannot hold these characters, so these two
        // checks only add further messages to input already rejected.
        if(checkString(_UserNameRegist.text)) {
            inputString += "用户名不能有中文；";
        }
        if (checkString(_PassWordRegist.text)) {
            inputString += "密码不能有中文；";
        }
        if (inputString != string.Empty) {
            TipUIPanel._Instance.ShowTip(inputString);
            return;
        }
        if (NetMgr._SrvConn._Status != Connection.Status.Connected) {
            NetMgr._SrvConn._Protocol = new ProtocolBytes();
            if (!NetMgr._SrvConn.Connect(_Host, _Port)) {
                TipUIPanel._Instance.ShowTip("连接服务器失败！");
                return;
            }
        }
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.AddString("Register");
        protocol.AddString(_UserNameRegist.text);
        protocol.AddString(_PassWordRegist.text);
        protocol.AddFloat(_Version);
        Debug.Log("[发送]Register");
        NetMgr._SrvConn.Send(protocol,OnRegisterBack);

    }
    private void OnRegisterBack(ProtocolBase protocol) {

        string tipStr = string.Empty;
        int start = 0;
        ProtocolBytes protocolBytes = (ProtocolBytes)protocol;
        string pName = protocolBytes.GetString(start, ref start);
        int re = protocolBytes.GetInt(start, ref start);
        if (re == 0) {
            tipStr = "注册成功！";
            // On success the screen returns to page 0 instead of opening the login page.
            _Con.selectedIndex = 0;
        }else if(re == 2) {
            StartCoroutine( ShowVersionIE(1));
            // Returns early so no tip appears on top of the version page.
            return;
        }
        else {
            tipStr = "用户名已存在！";
        }
        TipUIPanel._Instance.ShowTip(tipStr);

    }
    public static bool IsNumAndEnCh(string input) {
        // The anchors and + mean the whole string must be one or more ASCII letters or digits; an
        // empty string fails.
        string zifu = "^[A-Za-z0-9]+$";
        Regex regex = new Regex(zifu);
        return regex.IsMatch(input);
    }


    public  bool isChinese(char c) {
        // Tests the CJK Unified Ideographs range U+4E00 to U+9FA5; characters outside it, such as
        // full-width punctuation, are not counted.
        return c >= 0x4e00 && c <= 0x9fa5;//汉字
    }

    public  bool checkString(string str) {
        char[] c = str.ToCharArray();
        if (str != null)
        {
            for(int i = 0; i < c.Length; i++) {
                if (isChinese(c[i]))
                    return true;
            }
        }
        return false;
    }
    public void ToMainMenu()
    {
        // The 3v3 flag is stored before the load so the main menu scene can read it.
        GameMag._Instant.SetIsCanEnter3V3(_IsEnter3v3);
        _SMSceneManager.LoadScreen("MainMenu");
    }
    private void OnToLoginButtonClick() {
        _Con.selectedIndex = 1;
        AudioManager._Instance.OnClickSoundEffect("Click");
    }
    private void OnToRegistButtonButtonClick() {
        _Con.selectedIndex = 2;
        AudioManager._Instance.OnClickSoundEffect("Click");
    }
    private void OnReturnButtonClick() {
        _Con.selectedIndex = 0;
        AudioManager._Instance.OnClickSoundEffect("Click");
    }
    private void OnQuitButtonClick() {
        AudioManager._Instance.OnClickSoundEffect("Click");
        Application.Quit();
    }


}
