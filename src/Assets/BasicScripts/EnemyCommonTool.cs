/*
 * Holds shared enemy stat values and bit-flag action constants that can be combined with bitwise
 * OR.
 */
using UnityEngine;

public class EnemyCommonParam
{
	public int m_hp;
	public int m_atk;
	public int m_width;
	public int m_height;
	public float m_speed;
	public float m_jumpPow = 20;
};


public class E_ACTION
{
	public const uint JUMP   = 1 << 0;
	public const uint ATTACK = 1 << 1;
};
