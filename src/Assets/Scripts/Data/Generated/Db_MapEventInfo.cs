/// <summary>
/// A plain record of one map event's settings, with one public field per column and no logic.
/// </summary>
public class Db_MapEventInfo {
	public short chipID;
	public string name;
	public short resID;
	public short category;
	public short reaction;
	public short pow;
	public float speed;
	public short angle;
	public short frame;
	public short moveCell;
	public short size;
	public short delay;
	public short placementType;
	public short width;
	public short height;
}
