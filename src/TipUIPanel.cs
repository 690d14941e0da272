/*
 * Shows short-lived FairyGUI tip popups built from one prefab loaded in Awake. Each call destroys
 * the previous popup of its kind, instantiates a new copy, selects a page of the ShowTip
 * controller, sets the label text and destroys the popup after two seconds. Plain tips and game
 * tips are kept in separate fields, so one of each can be visible at once.
 */
using UnityEngine;
using DG.Tweening;
using FairyGUI;

public class TipUIPanel : MonoBehaviour
{
    GObject _Postion;
    GLabel _TipText;
    GLabel _TipGameText;
    Controller _ShowTipCon;
    GameObject _TipUIPanelPre;
    GameObject _TipGO;
    GameObject _TipGameGo;
    /// <summary>
    /// Points at the most recently awakened panel; callers reach the panel through it.
    /// </summary>
    public static TipUIPanel _Instance;
    void Awake()
    {
        _Instance = this;
        // Must be loaded before any Show call, since each one instantiates this prefab.
        _TipUIPanelPre = PrefableManager._Instance.LoadPrefabsUI("TipUIPanel");
    }

    public void ShowTip(string tipText)
    {
        if (_TipGO != null)
        {
            Destroy(_TipGO);
        }
        _TipGO =
                Instantiate(_TipUIPanelPre);
        _TipText = _TipGO.GetComponent<UIPanel>().ui.GetChild("TipText").asLabel;
        _ShowTipCon = _TipGO.GetComponent<UIPanel>().ui.GetController("ShowTip");

        _ShowTipCon.selectedIndex = 0;
        _TipText.title = tipText;
        // Removed after two seconds, or sooner if a newer tip replaces it first.
        Destroy(_TipGO, 2f);

    }

    public void ShowGameTip(string id, string tipText)
    {

        // Drops the tip unless GameMag._Instant exists and its _Id equals id.
        if (GameMag._Instant == null || id != GameMag._Instant._Id)
        {
            return;
        }
        if (_TipGameGo != null)
        {
            Destroy(_TipGameGo);
        }
        _TipGameGo =
                Instantiate(_TipUIPanelPre);
        _TipGameText = _TipGameGo.GetComponent<UIPanel>().ui.GetChild("TipGameT").asLabel;
        _TipGameText.GetTransition("t0").autoPlay = false;
        // Shares _ShowTipCon with plain tips, so the field holds the controller of whichever popup
        // was built last.
        _ShowTipCon = _TipGameGo.GetComponent<UIPanel>().ui.GetController("ShowTip");
        // Page 1 selects the game-tip layout; plain tips use page 0.
        _ShowTipCon.selectedIndex = 1;
        _TipGameText.title = tipText;
        Destroy(_TipGameGo, 2f);

    }

    /// <summary>
    /// Same as ShowGameTip without the id check; it shares _TipGameGo, so it replaces any game tip
    /// on screen.
    /// </summary>
    public void ShowNewGameTip(string tipText)
    {
        
        if (_TipGameGo != null)
        {
            Destroy(_TipGameGo);
        }
        _TipGameGo =
                Instantiate(_TipUIPanelPre);
        _TipGameText = _TipGameGo.GetComponent<UIPanel>().ui.GetChild("TipGameT").asLabel;
        _TipGameText.GetTransition("t0").autoPlay = false;
        _ShowTipCon = _TipGameGo.GetComponent<UIPanel>().ui.GetController("ShowTip");
        _ShowTipCon.selectedIndex = 1;
        _TipGameText.title = tipText;
        Destroy(_TipGameGo, 2f);

    }
}
