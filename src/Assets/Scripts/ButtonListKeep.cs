/*
 * A saved button list with its key and each button's sleep state.
 */
using System.Collections.Generic;

//----------------------------------------------------------
//	ButtonManager が取っておくボタンリスト (キー、ボタン、それぞれのスリープ状態)
//----------------------------------------------------------
public class ButtonListKeep
{
	public string m_key;
	public List<ButtonBaseObj> m_buttonList;
	public List<bool> m_sleepList;
}
