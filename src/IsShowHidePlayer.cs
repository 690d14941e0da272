/*
 * Keeps the sibling ShowHidePlayer disabled except during a three-second window opened by IsShow,
 * after which it calls Show(true).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class IsShowHidePlayer : MonoBehaviour
{
	void Start()
	{
		GetComponent<ShowHidePlayer>().enabled = false;
	}
	public void IsShow()
	{
		StartCoroutine(ShowHide());
	}
	IEnumerator ShowHide()
	{
		GetComponent<ShowHidePlayer>().enabled = true;
		yield return new WaitForSeconds(3);
		GetComponent<ShowHidePlayer>().enabled = false;
		GetComponent<ShowHidePlayer>().Show(true);
	}
}
