//----------------------------------------------------------
//	アイコン下の個数表示
//----------------------------------------------------------
public class IconPartsNumObj : FontObj
{
	public void setupNum(int num)
	{
		setSize(20);
		setPlacement(PLACE.CENTER);
		setShadow(SHADOW.EDGE);
		// The count is shown as it is after ×: 3 becomes ×3 and 0 becomes ×0.
		text("×" + num);
	}
}
