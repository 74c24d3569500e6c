using System.Collections;
using Spine.Unity.Examples;
using UnityEngine;
using ZendaRa.StrategyGameKit;

/// <summary>
/// The fight scene's touch canvas. Its children, found by name, are the hero's controls; movements add
/// their handlers to jump, which the jump buttons call.
/// </summary>
public class FightSceneView : MonoBehaviour
{
	public static FightSceneView Instance;

	public Jump jump;

	public Camera MainCamera;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SingleJoyStickInput.Instance.Init();
		// Reads jump at click time, so handlers added after this still run.
		GetComponentInChildren<ButtonTest>().jump = () =>
		{
			if (jump != null)
				jump();
		};
	}

	/// <summary>
	/// Shows the chosen weapon's button lit and the others grey; -1 (no weapon) greys them all.
	/// </summary>
	public void UpdateGun(int index)
	{
		Transform weapons = transform.Find("weapon");
		for (int i = 0; i < weapons.childCount; i++)
		{
			weapons.GetChild(i).GetComponent<TouchButton>().bgImage.color = i == index ? Color.white : Color.gray;
		}
	}

	/// <summary>
	/// Started by each press of the Button Time Button; the press is used once. While the budget
	/// recharges slow time cannot be entered, so the press is undone; otherwise time slows at once and
	/// PlayerController spends the budget.
	/// </summary>
	public IEnumerator IBulletTime()
	{
		SingleJoyStickInput input = SingleJoyStickInput.Instance;
		input.BulletTimeButton = ButtonState.NONE;
		PlayerController player = input.GetComponent<PlayerController>();
		if (player.isCanEnterTime)
			Time.timeScale = player.minBulletTime;
		else
			input.GetComponent<Character>().isSlowTime = false;
		yield break;
	}

	/// <summary>
	/// Greys the Ass Button until PlayerController ends the assassination cooldown.
	/// </summary>
	public IEnumerator IAssassinateCoolDown()
	{
		SingleJoyStickInput input = SingleJoyStickInput.Instance;
		AssassinateMovement ass = input.GetComponent<AssassinateMovement>();
		input.assassinateButton.bgImage.color = Color.gray;
		while (ass.isInCd)
			yield return null;
		input.assassinateButton.bgImage.color = Color.white;
	}
}
