//----------------------------------------------------------
//	ランダム (襲来) マップの描画 (読み込んだ区画ごとに描く)
//----------------------------------------------------------
public class TiledMapDataRandamObj : TiledMapDataObj
{
	protected override void drawMap()
	{
		// Each loaded area brings its own layers, tile size and offsets; the areas are drawn in
		// list order into the same draw list.
		foreach (TiledMapOneAreaData area in m_tiledData.m_tileMapAreaList)
		{
			drawArea(area.m_dataBack, area.m_dataFront, area.m_dataGuard, area.m_dataOffsetW, area.m_dataOffsetH, area.m_tileWidth, area.m_tileHeight);
		}
	}
}
