/// <summary>
/// Builds an array of map-event records from a table that is loaded either by file name, with an
/// optional decryption flag, or from a byte array. Both init overloads share one parse: after load
/// succeeds, m_data is read as a flat list of cells, fifteen per record, and release is called once
/// parsing ends. The two loops are copies of each other, so a column added to one must be added to
/// the other.
/// </summary>
public class Db_MapEvent : StCsvDbAccess<Db_MapEventInfo> {
	public Db_MapEvent() : base() {}
	public override void init(string filename, bool AesDecFlag = true) {
		if(!load(filename,AesDecFlag)) {
			return;
		}

		// Record i starts at cell 15*i. For i = 3, chipID is read from cell 45 and height ends at
		// cell 59.
		int idx=0;
		m_dataArray=new Db_MapEventInfo[m_dataCount];
		for(int i=0;i<m_dataCount;i++) {
			m_dataArray[i] = new Db_MapEventInfo();
			// short.Parse throws on non-numeric text or on values outside -32768 to 32767, which
			// aborts init before release runs.
			m_dataArray[i].chipID = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].name = m_data[idx];
			idx++;
			m_dataArray[i].resID = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].category = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].reaction = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].pow = short.Parse(m_data[idx]);
			idx++;
			// float.Parse without a format provider follows the current culture's decimal
			// separator.
			m_dataArray[i].speed = float.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].angle = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].frame = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].moveCell = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].size = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].delay = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].placementType = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].width = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].height = short.Parse(m_data[idx]);
			idx++;
		}

		release();
	}
	public void init(byte[] byteArray) {
		if(!load(byteArray)) {
			return;
		}

		int idx=0;
		m_dataArray=new Db_MapEventInfo[m_dataCount];
		for(int i=0;i<m_dataCount;i++) {
			m_dataArray[i] = new Db_MapEventInfo();
			m_dataArray[i].chipID = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].name = m_data[idx];
			idx++;
			m_dataArray[i].resID = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].category = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].reaction = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].pow = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].speed = float.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].angle = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].frame = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].moveCell = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].size = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].delay = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].placementType = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].width = short.Parse(m_data[idx]);
			idx++;
			m_dataArray[i].height = short.Parse(m_data[idx]);
			idx++;
		}

		release();
	}
}
