// アイテムテーブルDB (CSV の1行を文字列の配列で持つ)
public class DB_ItemTable : StCsvDbAccess<string[]> {
	public override void init(string filename, bool AesDecFlag = true) {
		if(!load(filename, AesDecFlag)) {
			return;
		}

		m_dataArray=new string[m_dataCount][];
		for(int i=0;i<m_dataCount;i++) {
			// Row i is the m_itemCount cells starting at i * m_itemCount. For example, with 3
			// columns, row 2 copies cells 6 to 8.
			m_dataArray[i] = m_data.GetRange(i * m_itemCount, m_itemCount).ToArray();
		}

		release();
	}
}
