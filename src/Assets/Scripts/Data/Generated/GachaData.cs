/*
 * GachaData describes one gacha entry with costs, counts and an open and close date.
 * GachaGroupData collects entries under a group id and kind, in a list that starts empty.
 */
using System.Collections.Generic;

public class GachaData {
	public int m_id;
	public string m_inst=string.Empty;
	public int m_kind;
	public int m_group;
	public int m_point;
	public int m_sphere_free;
	public int m_sphere_pay;
	public int m_charaCount;
	public int m_times;
	public int m_rest;
	public long m_open_date;
	public long m_close_date;

	/// <summary>
	/// Overwrites every field from data; m_inst ends up sharing the same string instance. Passing a
	/// null data throws NullReferenceException.
	/// </summary>
	public void copy( GachaData data ) {
		m_id = data.m_id;
		m_inst = data.m_inst;
		m_kind = data.m_kind;
		m_group = data.m_group;
		m_point = data.m_point;
		m_sphere_free = data.m_sphere_free;
		m_sphere_pay = data.m_sphere_pay;
		m_charaCount = data.m_charaCount;
		m_times = data.m_times;
		m_rest = data.m_rest;
		m_open_date = data.m_open_date;
		m_close_date = data.m_close_date;
	}
}

public class GachaGroupData {
	public int m_groupID;
	public int m_kind;
	public long m_open_date;
	public long m_close_date;
	public List<GachaData> m_gachaDataList = new List<GachaData>();
}
