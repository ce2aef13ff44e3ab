//--------------------------------------------
// チュートリアルの進行フラグ
//--------------------------------------------
public enum TUTORIAL_INDEX
{
	/// <summary>
	/// Shares its value with TutorialManager.MAIN_FINISH_FLAG.
	/// </summary>
	OVER	= TutorialManager.MAIN_FINISH_FLAG,		// メインチュートリアル終了
}
