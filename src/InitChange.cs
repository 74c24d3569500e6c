/*
 * Shifts the draw order of this object's whole sprite hierarchy once in Awake, adding sortingLayer
 * to each active child SpriteRenderer's sortingOrder.
 */
using UnityEngine;
using ZendaRa;

public class InitChange : MonoBehaviour
{
	public int sortingLayer;

	private void Awake()
	{
		SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < sprites.Length; i++)
		{
			Debugx.Log("sprite");
			SpriteRenderer spriteRenderer = sprites[i];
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
