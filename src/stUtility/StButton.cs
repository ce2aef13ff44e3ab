/*
 * Defines the button bit masks and the auto-repeat timing shared by the pad classes. Each button
 * takes one bit of an int hold mask, so up to BUTTON_MAX bits can be tracked.
 */
using UnityEngine;

public class StButton
{
	public const int BUTTON_MAX      = 32;

	public const int UP		= (1 << 0);
	public const int DOWN	= (1 << 1);
	public const int LEFT	= (1 << 2);
	public const int RIGHT	= (1 << 3);
	public const int A    	= (1 << 4);
	public const int B    	= (1 << 5);
	public const int C    	= (1 << 6);
	public const int D    	= (1 << 7);
	
	public const int REPEAT_START = 20;  // リピート開始フレーム数
	public const int REPEAT_INTERVAL = 2; // リピート間隔フレーム
	
	
	public StButton()
	{
	}
}
