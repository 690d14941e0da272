/*
 * Sits on a child collider of the player. While it stays inside an object named MapBorder, it sets
 * the border flag on the shared PlayerState and also marks over speed when _MoveSpeed is 18 or
 * more. Leaving clears both flags.
 */
using UnityEngine;

public class PlayerSpeedLimit : MonoBehaviour
{

    Player _Player;

    void Start()
    {
        _Player = this.GetComponentInParent<Player>();
    }

    void OnTriggerStay(Collider other)
    {
        if (other.name == "MapBorder")
        {
            _Player._PlayerState._IsMapBorder = true;
            if (_Player._MoveSpeed >= 18)
            {
                _Player._PlayerState._IsOverSpeed = true;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.name == "MapBorder")
        {
            _Player._PlayerState._IsMapBorder = false;
            _Player._PlayerState._IsOverSpeed = false;
        }
    }
}
