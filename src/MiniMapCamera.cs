/*
 * Hides the mini-map marker of any Player-tagged collider while it stays inside this trigger, and
 * shows it again on exit.
 */
using UnityEngine;
public class MiniMapCamera : MonoBehaviour
{
	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "Player")
		{
			other.GetComponent<MiniMapHeadSign>()._IsShowOnMiniMap = false;
		}
		
	}
	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			other.GetComponent<MiniMapHeadSign>()._IsShowOnMiniMap = true;
		}
	}
}
