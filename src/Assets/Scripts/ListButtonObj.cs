/*
 * Cancels a hold on a list button once touch 0 has dragged 16 units, so scrolling the list doesn't
 * press it.
 */
using UnityEngine;

//----------------------------------------------------------
//	スクロールするリストの中のボタン (押さえたままドラッグしたら押下を取り消す)
//----------------------------------------------------------
public class ListButtonObj : MenuButtonObj
{
	protected override bool checkHold(Vector2 pos)
	{
		return base.checkHold(pos) && StTouch.checkMinDrag(0, 16f) == false;
	}
}
