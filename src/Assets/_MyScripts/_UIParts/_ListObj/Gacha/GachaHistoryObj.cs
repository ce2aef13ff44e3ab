/*
 * Plain record of one gacha history entry, with pair, sender and date fields.
 */
using UnityEngine;

public class GachaHistoryData
{
	public int m_gId;
	public int m_kind;
	public int m_id;
	public string m_pairName;
	public int m_pairKind;
	public int m_pairId;
	public string m_senderName;
	public long m_date;
	public int m_pairFlag;

	public GachaHistoryData()
	{

	}
}
