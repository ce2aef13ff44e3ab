/// <summary>
/// Each record holds a stage id plus near and far height and scroll values. DB_StageParam.init
/// fills an array of these records from a loaded table.
/// </summary>
public class Db_StageParamInfo {
	public int m_stageID;
	public int m_height_near;
	public int m_height_far;
	public int m_scroll_near_x;
	public int m_scroll_near_y;
	public int m_scroll_far_x;
	public int m_scroll_far_y;
}

public class DB_StageParam : StCsvDbAccess<Db_StageParamInfo> {
	public DB_StageParam() : base () {}

	public override void init(string filename, bool AesDecFlag = true) {
		// If the load fails, init returns before allocating anything, so m_dataArray keeps
		// whatever it held before.
		if(!load(filename, AesDecFlag)) {
			return;
		}

		// m_data is one flat list of cells, and idx walks it seven cells per row. Row 2 therefore
		// reads cells 14 to 20, and the assignment order must match the column order.
		int idx=0;
		m_dataArray=new Db_StageParamInfo[m_dataCount];
		for(int i=0;i<m_dataCount;i++) {
			m_dataArray[i]=new Db_StageParamInfo();
			m_dataArray[i].m_stageID = int.Parse( m_data[idx] );
			idx++;
			m_dataArray[i].m_height_near = int.Parse( m_data[idx] );
			idx++;
			m_dataArray[i].m_height_far = int.Parse( m_data[idx] );
			idx++;
			m_dataArray[i].m_scroll_near_x = int.Parse( m_data[idx] );
			idx++;
			m_dataArray[i].m_scroll_near_y = int.Parse( m_data[idx] );
			idx++;
			m_dataArray[i].m_scroll_far_x = int.Parse( m_data[idx] );
			idx++;
			m_dataArray[i].m_scroll_far_y = int.Parse( m_data[idx] );
			idx++;
		}

		release();
	}
}
