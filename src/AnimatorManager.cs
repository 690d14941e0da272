/*
 * Drives the player's Animator. On start it waits until an Animator is assigned and then sets its
 * Idles and Runs floats. After that, the public methods set the run, dash, attack and death
 * parameters on that same Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class AnimatorManager : MonoBehaviour
{
	public Animator _PlayerAni;
	public float _IdleFloat;
	public float _RunFloat;
	public CtrlTypeWeap _TypeWeap = CtrlTypeWeap.PlayerRo;
	public enum CtrlTypeWeap
	{
		None,
		Computer,
		Net,
		PlayerRo
	}
	// Use this for initialization
	void Start()
	{
		StartCoroutine(AnimatorIE());
	}
	IEnumerator AnimatorIE()
	{
		// Checks each frame until _PlayerAni is set, so the Animator can be assigned after Start
		// and these floats are still written.
		yield return new WaitUntil(() =>
		_PlayerAni != null);
		_PlayerAni.SetFloat("Idles", _IdleFloat);
		_PlayerAni.SetFloat("Runs", _RunFloat);

	}
	public void RunAni(bool isRunning)
	{
		_PlayerAni.SetBool("Run", isRunning);
	}
	public void DashAni(bool isDashing)
	{
		_PlayerAni.SetBool("Dash", isDashing);

	}
	public void ShootAni(float attackFloat,float speed)
	{
		_PlayerAni.SetFloat("Attacks",attackFloat);
		_PlayerAni.SetFloat("AttackSpeed",speed);
		_PlayerAni.SetTrigger("Attack");
		DOTween.Goto("DoAnim", 0f, true);
	}
	public void DieAni()
	{
		_PlayerAni.SetBool("IsDie",true);
	}
	public void ReviveAni()
	{
		_PlayerAni.SetBool("IsDie", false);
	}
}
