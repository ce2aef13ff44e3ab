//--------------------------------------------
// 定数
//--------------------------------------------
public static class ConstValue
{
	/// <summary>
	/// A full turn, in degrees.
	/// </summary>
	public const float DOUBLE_PI_DEG = 360.0f;		// 2π( 度 )
}
