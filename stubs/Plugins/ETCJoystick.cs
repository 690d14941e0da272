// Stand-in for EasyTouch Controls: the ETCJoystick component and its ETCAxis, moved by the host's driver.
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ETCAxis
{
    public float axisValue;
}

public class ETCJoystick : MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis(), axisY = new ETCAxis();
    public UnityEvent onTouchStart = new UnityEvent(), onTouchUp = new UnityEvent(), onMoveEnd = new UnityEvent();
    public UnityEvent OnPressLeft = new UnityEvent(), OnPressRight = new UnityEvent(), OnPressUp = new UnityEvent(), OnPressDown = new UnityEvent();
    bool _touched;

    /// <summary>Stand-in driver (not ETC API), called by the host every frame while the stick is held:
    /// sets the axes, fires onTouchStart on the first drive after a release, then the OnPress events of
    /// the directions the stick leans.</summary>
    public void Drive(float x, float y)
    {
        axisX.axisValue = x;
        axisY.axisValue = y;
        if (!_touched) { _touched = true; onTouchStart.Invoke(); }
        if (x < 0) OnPressLeft.Invoke();
        if (x > 0) OnPressRight.Invoke();
        if (y > 0) OnPressUp.Invoke();
        if (y < 0) OnPressDown.Invoke();
    }

    /// <summary>Stand-in driver (not ETC API): lets go of a held stick; zeroes the axes and fires
    /// onMoveEnd, then onTouchUp.</summary>
    public void Release()
    {
        axisX.axisValue = axisY.axisValue = 0;
        if (!_touched) return;
        _touched = false;
        onMoveEnd.Invoke();
        onTouchUp.Invoke();
    }
}
