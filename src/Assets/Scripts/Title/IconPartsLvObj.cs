//----------------------------------------------------------
//	アイコン下のレベル表示
//----------------------------------------------------------
public class IconPartsLvObj : FontObj
{
	public void setupLv(int lv, int max)
	{
		setSize(20);
		setPlacement(PLACE.CENTER);
		setShadow(SHADOW.EDGE);
		// At or above max this shows Lv MAX; lv 5 with max 10 gives Lv5.
		text((lv >= max) ? "Lv MAX" : "Lv" + lv);
	}
}
