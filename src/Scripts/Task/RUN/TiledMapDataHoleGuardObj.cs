//----------------------------------------------------------
//	穴ガードの描画 (setType(TYPE.GUARD) で使う)
//----------------------------------------------------------
public class TiledMapDataHoleGuardObj : TiledMapDataObj
{
}
