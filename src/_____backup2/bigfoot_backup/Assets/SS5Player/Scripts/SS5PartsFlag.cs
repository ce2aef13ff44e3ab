/*
 * Pairs a part id with a hide value; holds data only.
 */
using UnityEngine;

public class SS5PartsFlag
{
	public int id;
	public int hide;
}
