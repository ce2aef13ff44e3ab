using UnityEngine;

/**
    @brief テロップの情報保持データ
 */
public class TelopData
{
	//データ取得
	public int m_type;//0=固定,1=ニュース
	/// <summary>
	/// Stays null until assigned; the empty constructor sets no fields.
	/// </summary>
	public string m_str;//表示テキスト
	//メソッド
	public TelopData(){}
}
