//----------------------------------------------------------
//	ランゲームの定義
//----------------------------------------------------------
public class RunGameManager
{
	// ランナーへの入力 (keyEnter に渡すビット)
	public enum InputTrigger : uint
	{
		/// <summary>
		/// The values equal the KEY_ACTION constants, so a trigger converts to them directly.
		/// </summary>
		Enter	= KEY_ACTION.START,	// ゲートイン
		Jump	= KEY_ACTION.JUMP,
		Item	= KEY_ACTION.ITEM,
		Skill	= KEY_ACTION.SKILL,
	}

	// タスクの描画順
	public enum RUNGAME_TASK
	{
		/// <summary>
		/// POP_ID is the WEATHER draw order, so tasks registered with it draw in that layer.
		/// </summary>
		POP_ID = (int)GameGlobal.GAME_DRAW_ORDER.WEATHER,	// 天候など画面に重ねるもの
	}
}
