//----------------------------------------------------------
//	ランダム (襲来) マップの穴ガードの描画 (setType(TYPE.GUARD) で使う)
//----------------------------------------------------------
public class TiledMapDataRandamHoleGuardObj : TiledMapDataRandamObj
{
}
