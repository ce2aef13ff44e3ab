//----------------------------------------------------------
//	アイテムボックス (アイテムを持っていないランナーに渡す)
//----------------------------------------------------------
public class RunItemBoxObj : RunGimmickBaseObj
{
	public override void setup()
	{
		load(PATH_ANIM.RUN_ITEM);
		changeSeq(0, false);
		setRect(-32f, 32f, 32f, -32f);
		// Unlike the other gimmicks shown, this one registers itself inside setup.
		regist();
	}

	public override void hit(PorterBaseObj obj)
	{
		// A runner that already holds an item is left unchanged; otherwise it gets an ID from
		// StMath.random(0, ITEM_KIND_MAX).
		if (!obj.checkItem())
		{
			obj.setItemID(StMath.random(0, CommonInfo.ITEM_KIND_MAX));
		}
	}
}
