/*
 * Pairs a part id with a Vector3 offset; holds data only.
 */
using UnityEngine;

public class SS5PartsOffset
{
	public int id;
	public Vector3 offset;
}
