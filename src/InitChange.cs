using UnityEngine;
using ZendaRa;

public class InitChange : MonoBehaviour
{
	public int sortingLayer;

	private void Awake()
	{
		SpriteRenderer[] componentsInChildren = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Debugx.Log("sprite");
			SpriteRenderer spriteRenderer = componentsInChildren[i];
			// Adds the offset to each child sprite's existing order, so their order relative to
			// each other is kept.
			spriteRenderer.sortingOrder += sortingLayer;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
