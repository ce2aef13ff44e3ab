/*
 * Carries one server request. Callers add form fields and set a URL, then resetResult builds the
 * form, makes the request with this object's timeout and sets m_state from the outcome.
 * StWWWManager.add calls resetResult for a request still in START, and a retry calls it again; the
 * form is rebuilt each time, so the tuid sent is the current one. dispose releases the response
 * after its result has been read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

//=========================================
//クラス：サーバー通信 1 件
//=========================================
public class StWWW
{
	//==============================
	// enum
	//==============================
	public enum STATE
	{
		START,				// 未送信
		COMPLETE_CONFIRM,	// 受信済み (CommonScene が確認する)
		COMPLETE,
		ERROR,
		TIME_OUT,
	};

	//==============================
	// 定数
	//==============================
	// サーバーアドレス (設定 GAME_SERVER_URL)
	public static string SERVER_ADDRESS = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
	/// <summary>
	/// Built once from SERVER_ADDRESS when the type initialises; a later change to SERVER_ADDRESS
	/// does not reach it.
	/// </summary>
	public static string NEWS_SERVER_ADDRESS = SERVER_ADDRESS + "news/news.php";
	// プラットフォームID (Android)
	const string PID = "2";

	//==============================
	// メンバ変数
	//==============================
	public STATE m_state;
	public WWW m_www;
	public JSONObject m_json;
	public int m_jsonSts;
	public string m_error;
	// エラー時も完了にする
	public bool m_errorContinue;
	// 応答を JSON として読む (false なら m_www の text/bytes を使う)
	public bool m_jsonDataFlag = true;
	public int m_retryCount;
	public int m_retryInterval;
	/// <summary>
	/// Defaults to the global WWW timeout in force when this object is created.
	/// </summary>
	public float m_timeOutSecond = (float)WWW.timeoutSeconds;
	string m_url;
	List<KeyValuePair<string, string>> m_field = new List<KeyValuePair<string, string>>();
	// tuid は送信時の UserInfo.TUID を付ける (再発行後の送り直しのため)
	bool m_tuidFlag;

	//------------------------------------------
	// 送信項目
	//------------------------------------------
	public void addField(string name, string value) { m_field.Add(new KeyValuePair<string, string>(name, value)); }
	public void addFieldTUID() { m_tuidFlag = true; }
	public void addFieldPID() { addField("pid", PID); }
	public void addFieldAPPV() { addField("appv", UserInfo.APP_VERSION); }
	public void addFieldOSV() { addField("osv", SystemInfo.operatingSystem); }
	public void addFieldMODEL() { addField("model", SystemInfo.deviceModel); }
	public void addFieldRESV() { addField("resv", UserInfo.RESOURCE_DATA_VERSION); }

	public void setApiUrl(string api) { m_url = SERVER_ADDRESS + api; }
	public void setUrl(string url) { m_url = url; }

	public STATE getState() { return m_state; }

	//------------------------------------------
	// 結果を消して送り直す (WWW は作成時に応答を待つ)
	//------------------------------------------
	public void resetResult()
	{
		m_json = null;
		m_jsonSts = 0;

		// With no fields and no tuid there is no form, and the one-argument WWW constructor is
		// used.
		WWWForm form = m_field.Count == 0 && !m_tuidFlag ? null : new WWWForm();
		foreach (KeyValuePair<string, string> f in m_field) { form.AddField(f.Key, f.Value); }
		if (m_tuidFlag) { form.AddField("tuid", UserInfo.TUID); }

		// The global timeout is swapped in for this request alone and put back at once, so other
		// requests keep their own setting.
		double keep = WWW.timeoutSeconds;
		WWW.timeoutSeconds = m_timeOutSecond;
		Stopwatch sw = Stopwatch.StartNew();
		m_www = form == null ? new WWW(m_url) : new WWW(m_url, form);
		WWW.timeoutSeconds = keep;

		m_error = m_www.error;
		// With m_errorContinue set, an error still reaches COMPLETE_CONFIRM and the caller reads
		// m_error. Otherwise the elapsed time decides: with a 10 s limit, a failure at 10.2 s
		// gives TIME_OUT and one at 0.3 s gives ERROR.
		if (m_error == null || m_errorContinue) {
			m_state = STATE.COMPLETE_CONFIRM;
		} else {
			m_state = sw.Elapsed.TotalSeconds >= m_timeOutSecond ? STATE.TIME_OUT : STATE.ERROR;
		}
	}

	public void resetRetryCount()
	{
		m_retryCount = 0;
		m_retryInterval = 0;
	}

	public void dispose()
	{
		m_www.Dispose();
		m_www = null;
	}
}
