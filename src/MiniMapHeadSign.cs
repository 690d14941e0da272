/*
 * Each frame, shows or hides this object's mini-map marker through a FairyGUI controller; while
 * shown, it rotates the marker by this object's angle from the local role.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
public class MiniMapHeadSign : MonoBehaviour
{
	public GObject _ThisPlayer;
	public Controller _ShowContro;
	public bool _IsShowOnMiniMap;
	// Use this for initialization
	void Start()
	{
		_IsShowOnMiniMap = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (_ShowContro != null && _ThisPlayer != null)
		{
			if (_IsShowOnMiniMap)
			{
				_ShowContro.selectedIndex = 1;
				_ThisPlayer.rotation = VectorAngle();
			}
			else
			{
				_ShowContro.selectedIndex = 0;
			}
		}
	}
	private float VectorAngle()
	{
		Vector3 botV = transform.position - GameMag._Instant._RoleObj.transform.position;
			// Vector3.Angle is unsigned, so the sign is flipped when the role's z is below this
			// object's. Example: role at (0,0,0) and this at (0,0,5) gives 90, then -90.
			float angle = Vector3.Angle(botV, Vector3.right);
			if (GameMag._Instant._RoleObj.transform.position.z < transform.position.z)
			{
				angle = -angle;
			}
			return angle;
		
		
	}

}
