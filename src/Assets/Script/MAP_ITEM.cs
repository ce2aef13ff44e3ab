/*
 * Integer codes for the kinds of item a map cell can hold; EMPTY is -1, so the real item kinds run
 * from 0 through 12.
 */
using UnityEngine;

/**
 * map item kind
 */
public class MAP_ITEM
{
	public const int EMPTY = -1;
	public const int DASH_1 = 0;
	public const int DASH_2 = 1;
	public const int RECOVER_1 = 2;
	public const int RECOVER_2 = 3;
	public const int BOMB = 4;
	public const int MUTEKI = 5;
	public const int SKILL_SHORT_1 = 6;
	public const int SKILL_SHORT_2 = 7;
	public const int SMASH_1 = 8;
	public const int SMASH_2 = 9;
	public const int FOG = 10;
	public const int CLEANER = 11;
	public const int POISON = 12;
}
