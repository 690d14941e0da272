/*
 * Shows and hides the options panel through a controller page. On opening it calls the current
 * role's CanMoveList, CanShootList and CanRotationList with true and the key "Options", and on
 * closing it calls them with false. It also leaves battles, returning to the main menu when the
 * server reply's result is 0, and maps slider values to audio volume.
 */
using System;

using FairyGUI;
using UnityEngine;

public class OptionPanelLogic : MonoBehaviour {

    public void ShowOptionsPanel(Controller controller, int index)
    {
        controller.selectedIndex = index;
        // Skipped when no role object exists, as in the main menu.
        if (GameMag._Instant._RoleObj != null)
        {
            GameMag._Instant._RoleObj.GetComponent<Player>().CanMoveList(true, "Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanShootList(true, "Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanRotationList(true, "Options");
        }

    }

    public void QuitOptionsPanel(Transition showout, Controller controller)
    {
        // The controller resets only after the out transition finishes, while the role calls below
        // run at once.
        showout.Play(() =>
        {
            controller.selectedIndex = 0;
        });
        if (GameMag._Instant._RoleObj != null)
        {
            GameMag._Instant._RoleObj.GetComponent<Player>().CanMoveList(false, "Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanShootList(false, "Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanRotationList(false, "Options");
        }
    }

    /// <summary>
    /// Overload without animation, which the leave-battle buttons use.
    /// </summary>
    public void QuitOptionsPanel(Controller controller)
    {
        controller.selectedIndex = 0;
        if (GameMag._Instant._RoleObj != null)
        {
            GameMag._Instant._RoleObj.GetComponent<Player>().CanMoveList(false, "Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanShootList(false, "Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanRotationList(false, "Options");
        }

    }

    public void OnQuitBattleClick()
    {
        // One-battle mode tears down pooled objects and its timer once the server lets it leave.
        if (GameMag._Instant.IsUseOneBattleManager())
        {
            // The callback receives the server's reply.
            NetEvent._Instant.SendData(OneLeaveFirghtBack, "LeaveOneFirght");
        }
        else
        {
            NetEvent._Instant.SendData(OnLeavFirghtBack, "LeaveFirght");
        }
    }

    public void OneLeaveFirghtBack(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        // The reply is read in order: protocol name, info string, then an int result, with start
        // advancing after each read; only the result is used.
        string protoName = protocol.GetString(start, ref start);
        string info = protocol.GetString(start, ref start);
        int result = protocol.GetInt(start, ref start);
        if (result == 0)
        {
            // Pooled objects are destroyed, the pool table is cleared and the one-battle timer is
            // stopped before the main menu loads.
            ObjectPool.GetInstance().DestroyAll();
            ObjectPool.GetInstance()._Pools.Clear();
            OneBattleManager.timers.Stop();
            SMGameEnvironment.Instance.SceneManager.LoadScreen("MainMenu");
        }
    }

    public void OnLeavFirghtBack(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        string info = protocol.GetString(start, ref start);
        int result = protocol.GetInt(start, ref start);
        if (result == 0)
        {
            SMGameEnvironment.Instance.SceneManager.LoadScreen("MainMenu");
        }
    }

    /// <summary>
    /// Returns to the main menu without contacting the server.
    /// </summary>
    public void OnLeaveNewFirght()
    {
        SMGameEnvironment.Instance.SceneManager.LoadScreen("MainMenu");
    }

    public void OnChangeSlider(GSlider gSlider, int index, GTextField gTextField)
    {
        // For example, a slider value of 75 gives volume 0.75 and the label "75%".
        double volume = gSlider.value / 100.0;
        gTextField.text = (int)gSlider.value + "%";
        AudioManager._Instance.SetVolume(index, (float)volume);
    }
}
