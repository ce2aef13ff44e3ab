/// <summary>
/// Declares six named integer codes, 1 through 6, and holds no state or behaviour.
/// </summary>
public class COM_EXTENSION
{
	public const int PORTER_BOX 	= 1;
	public const int RIDER_BOX 		= 2;
	public const int ITEM_BOX 		= 3;
	public const int FRIEND 		= 4;
	public const int WATER 			= 5;
	public const int WATER_POWDER 	= 6;

	public COM_EXTENSION(){}
}
