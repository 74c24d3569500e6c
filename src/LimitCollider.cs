/*
 * Finds the parent Character at Start and keeps a body reference; Update does nothing.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class LimitCollider : MonoBehaviour
{
	private Vector3 pos;

	private Character character;

	public Transform body;

	private void Start()
	{
		character = transform.GetComponentInParent<Character>();
	}

	private void Update()
	{
	}
}
