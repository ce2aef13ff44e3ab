//----------------------------------------------------------
//	ギミックアニメ (gim_XXXX.bytes) のシーケンス番号
//----------------------------------------------------------
public class SEQ_GIMMICK
{
	public const int JUMP			= 0;	// ジャンプ台
	public const int GRAVITY		= 1;	// 重力 (seq2 0:低下 1:増加)
	public const int DASH			= 2;	// 無敵ダッシュ
	public const int MAP_FLOOR		= 3;	// 床 (動く・崩れる)
	public const int METEOR			= 4;	// 隕石
	public const int ROCK			= 5;	// 落石
	public const int PENDULUM		= 6;	// 振り子
	public const int NEEDLE			= 7;	// 針
	public const int DAMAGE_FLOOR	= 8;	// マグマ
	public const int MINE			= 9;	// 地雷 (10:毒沼 11:炎 13:岩 は直接指定)
	public const int FLYOUT			= 12;	// フライアウト
	public const int START_GOAL		= 14;	// スタート・ゴールライン (seq2 0:スタート 1:ゴール)
	public const int CHECK_POINT	= 15;	// リスポン地点
}
