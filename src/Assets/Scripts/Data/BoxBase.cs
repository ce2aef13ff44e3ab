/*
 * Empty class whose only member is a no-argument constructor.
 */
using UnityEngine;

public class BoxBase
{
	public BoxBase()
	{
	}
}
