/*
 * Builds one row of a ranking list: background, rank display, name plate, friend marker, rank and
 * record labels with their values, two character icons, an optional date and an optional race
 * button. setupMy or setupTop10 create the background and rank parts, then both call setup to add
 * the data-driven parts parented to them. setType must be called before either, because setup
 * reads m_type. exec and draw visit every part each frame and skip missing ones, and drawRanking,
 * drawIcon and drawFont split drawing into the same three layers that draw uses in sequence.
 */
using UnityEngine;

public class RankingRankSingleObj : BaseObj
{
	/// <summary>
	/// Record display mode read by setup: 0 shows the record as a time and any other value as a
	/// plain number. It is set through setType.
	/// </summary>
	protected int m_type;
	/// <summary>
	/// Set by setupTop10 to data.m_ranking - 1, independent of its num argument.
	/// </summary>
	protected int m_num;
	/// <summary>
	/// Stored by setup, even when null, for getRankingSingleData and updataFriend.
	/// </summary>
	protected RankingSingleData m_rankingData;
	
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_rankDayObj;
	protected SS5AnimeObj m_nameBaseObj;
	protected SS5AnimeObj m_rankingObj;
	protected NumObj m_rankingNumObj;
	protected SS5AnimeObj m_rankingRankMojiObj;
	protected SS5AnimeObj m_friendObj;
	protected SS5AnimeObj m_rankObj;
	protected SS5AnimeObj m_recordObj;
	protected SS5AnimeObj m_youObj;
	protected SS5AnimeObj m_newRecordObj;
	protected MenuButtonObj m_friendButtonObj;
	protected MenuButtonObj m_raceButtonObj;
	protected IconSingleObj m_porterIconObj;
	protected IconSingleObj m_riderIconObj;
	protected FontObj m_nameFontObj;
	protected FontObj m_rankFontObj;
	protected FontObj m_recordFontObj;
	protected FontObj m_myRankFontObj;	
	protected FontObj m_dateFontObj;

	public RankingRankSingleObj()
	{
	}
	
	public override void init ()
	{
	}
	
	public override void exec()
	{
		calcMatrix();
		
		if(m_baseObj != null){
			m_baseObj.exec();
		}
		
		if(m_rankDayObj != null){
			m_rankDayObj.exec();
		}
		
		if(m_nameBaseObj != null){
			m_nameBaseObj.exec();
		}
		
		if(m_rankingObj != null){
			m_rankingObj.exec();
		}
		
		if(m_rankingNumObj != null){
			m_rankingNumObj.exec();
		}

		if(m_rankingRankMojiObj != null){
			m_rankingRankMojiObj.exec();
		}
		
		if(m_friendObj != null){
			m_friendObj.exec();
		}
		
		if(m_rankObj != null){
			m_rankObj.exec();
		}
		
		if(m_recordObj != null){
			m_recordObj.exec();
		}
		
		if(m_friendButtonObj != null){
			m_friendButtonObj.exec();
		}
		
		if(m_raceButtonObj != null){
			m_raceButtonObj.exec();
		}
		
		if(m_youObj != null){
			m_youObj.exec();
		}
		
		if(m_newRecordObj != null){
			m_newRecordObj.exec();
		}
		
		if(m_porterIconObj != null){
			m_porterIconObj.exec();
		}

		if(m_riderIconObj != null){
			m_riderIconObj.exec();
		}
		
		if(m_nameFontObj != null){
			m_nameFontObj.exec();
		}
		
		if(m_rankFontObj != null){
			m_rankFontObj.exec();
		}
		
		if(m_recordFontObj != null){
			m_recordFontObj.exec();
		}
		
		if(m_myRankFontObj != null){
			m_myRankFontObj.exec();
		}
		
		if(m_dateFontObj != null){
			m_dateFontObj.exec();
		}
	}
	
	public override void draw()
	{
		if(m_baseObj != null){
			m_baseObj.draw();
		}
		
		if(m_rankDayObj != null){
			m_rankDayObj.draw();
		}
		
		if(m_nameBaseObj != null){
			m_nameBaseObj.draw();
		}
		
		if(m_rankingObj != null){
			m_rankingObj.draw();
		}
		
		if(m_rankingNumObj != null){
			m_rankingNumObj.draw();
		}

		if(m_rankingRankMojiObj != null){
			m_rankingRankMojiObj.draw();
		}
		
		if(m_friendObj != null){
			m_friendObj.draw();
		}
		
		if(m_rankObj != null){
			m_rankObj.draw();
		}
		
		if(m_recordObj != null){
			m_recordObj.draw();
		}
		
		if(m_friendButtonObj != null){
			m_friendButtonObj.draw();
		}
		
		if(m_raceButtonObj != null){
			m_raceButtonObj.draw();
		}
		
		if(m_youObj != null){
			m_youObj.draw();
		}
		
		if(m_newRecordObj != null){
			m_newRecordObj.draw();
		}
		
		if(m_porterIconObj != null){
			m_porterIconObj.drawIcon();
		}

		if(m_riderIconObj != null){
			m_riderIconObj.drawIcon();
		}
		
		if(m_nameFontObj != null){
			m_nameFontObj.draw();
		}
		
		if(m_rankFontObj != null){
			m_rankFontObj.draw();
		}
		
		if(m_recordFontObj != null){
			m_recordFontObj.draw();
		}
		
		if(m_myRankFontObj != null){
			m_myRankFontObj.draw();
		}
		
		if(m_dateFontObj != null){
			m_dateFontObj.draw();
		}
	}
	
	public override void exit()
	{		
	}
	
	/// <summary>
	/// Draws the background, rank parts, label frames, markers and buttons, but no icons or text;
	/// calling drawIcon and then drawFont completes the row in the order draw uses.
	/// </summary>
	public void drawRanking()
	{
		if(m_baseObj != null){
			m_baseObj.draw();
		}
		
		if(m_rankDayObj != null){
			m_rankDayObj.draw();
		}
		
		if(m_nameBaseObj != null){
			m_nameBaseObj.draw();
		}
		
		if(m_rankingObj != null){
			m_rankingObj.draw();
		}
		
		if(m_rankingNumObj != null){
			m_rankingNumObj.draw();
		}

		if(m_rankingRankMojiObj != null){
			m_rankingRankMojiObj.draw();
		}
		
		if(m_friendObj != null){
			m_friendObj.draw();
		}
		
		if(m_rankObj != null){
			m_rankObj.draw();
		}
		
		if(m_recordObj != null){
			m_recordObj.draw();
		}
		
		if(m_friendButtonObj != null){
			m_friendButtonObj.draw();
		}
		
		if(m_raceButtonObj != null){
			m_raceButtonObj.draw();
		}
		
		if(m_youObj != null){
			m_youObj.draw();
		}
		
		if(m_newRecordObj != null){
			m_newRecordObj.draw();
		}
	}
	
	public void drawIcon()
	{
		if(m_porterIconObj != null){
			m_porterIconObj.drawIcon();
		}

		if(m_riderIconObj != null){
			m_riderIconObj.drawIcon();
		}
	}
	
	public void drawFont()
	{
		if(m_nameFontObj != null){
			m_nameFontObj.draw();
		}
		
		if(m_rankFontObj != null){
			m_rankFontObj.draw();
		}
		
		if(m_recordFontObj != null){
			m_recordFontObj.draw();
		}
		
		if(m_myRankFontObj != null){
			m_myRankFontObj.draw();
		}
		
		if(m_dateFontObj != null){
			m_dateFontObj.draw();
		}
	}
	
	public void setType(int type)
	{
		m_type = type;
	}
	
	/// <summary>
	/// Expects m_baseObj and m_nameBaseObj to exist already, because most parts created here take
	/// one of them as parent. setupMy and setupTop10 create them first and call this last.
	/// </summary>
	public void setup(RankingSingleData data)
	{
		m_rankingData = data;
		
		// Without data, only a centered black notice is created, so a later updataFriend does
		// nothing.
		if(m_rankingData == null){
			m_nameFontObj = new FontObj();
			m_nameFontObj.setTransXYZ(0.0f, 2.0f, 0.0f);
			m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
			m_nameFontObj.setParentObj(this);
			m_nameFontObj.setSize(24);
			m_nameFontObj.setColor(0.0f, 0.0f, 0.0f, 1.0f);
			m_nameFontObj.text("ランクインしていません。");
			return;
		}
		
		// The friend marker exists only when m_myFlag is 0. It shows frame 1 of seq 23 when
		// m_friend is 1 and frame 0 otherwise.
		if(m_rankingData.m_myFlag == 0){
			m_friendObj = new SS5AnimeObj();
			m_friendObj.load("Graphics/UI/anim/ranking.bytes");
			m_friendObj.setTransXYZ(12.0f, 0.0f, 0.0f);
			if(m_rankingData.m_friend == 1){
				m_friendObj.changeSeq2(23, 1, false);
			}
			else{
				m_friendObj.changeSeq2(23, 0, false);
			}
			m_friendObj.setParentObj(m_baseObj);
		}
		
		m_rankObj = new SS5AnimeObj();
		m_rankObj.load("Graphics/UI/anim/ranking.bytes");
		m_rankObj.setTransXYZ(72.0f, 0.0f, 0.0f);
		m_rankObj.changeSeq2(26, 0, false);
		m_rankObj.setParentObj(m_baseObj);
		
		m_recordObj = new SS5AnimeObj();
		m_recordObj.load("Graphics/UI/anim/ranking.bytes");
		
		// The record label uses frame 2 for type 0 and frame 1 for any other type, at the same
		// position either way.
		if(m_type == 0){
			m_recordObj.setTransXYZ(72.0f, -36.0f, 0.0f);
			m_recordObj.changeSeq2(26, 2, false);
		}
		else{
			m_recordObj.setTransXYZ(72.0f, -36.0f, 0.0f);
			m_recordObj.changeSeq2(26, 1, false);
		}
		m_recordObj.setParentObj(m_baseObj);

		m_porterIconObj = new IconSingleObj();
		m_porterIconObj.setTransXYZ(-180.0f, 0.0f, 0.0f);
		m_porterIconObj.setupSimpleP(m_rankingData.m_pID);
		m_porterIconObj.setParentObj(m_baseObj);
		
		m_riderIconObj = new IconSingleObj();
		m_riderIconObj.setTransXYZ(-64.0f, 0.0f, 0.0f);
		m_riderIconObj.setupSimpleR(m_rankingData.m_rID);
		m_riderIconObj.setParentObj(m_baseObj);
		
		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(-98.0f, 0.0f, 0.0f);
		m_nameFontObj.setPlacement(FontObj.PLACE.LEFT);
		// Parented to the name plate rather than the background, so the name follows the plate's
		// offset.
		m_nameFontObj.setParentObj(m_nameBaseObj);
		m_nameFontObj.setSize(20);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameFontObj.text(m_rankingData.m_name);
		
		m_rankFontObj = new FontObj();
		m_rankFontObj.setTransXYZ(132.0f, 0.0f, 0.0f);
		m_rankFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_rankFontObj.setParentObj(m_baseObj);
		m_rankFontObj.setSize(20);
		m_rankFontObj.setColor(0.0f, 0.0f, 0.0f, 1.0f);
		m_rankFontObj.text(m_rankingData.m_rank.ToString());
		
		if(m_type == 0){
			int h;
			int m;
			int s;
			// The record packs three decimal digit pairs: 12345 gives h = 1, m = 23, s = 45 and
			// the text "01:23.45".
			h = m_rankingData.m_record / 10000;
			m = (m_rankingData.m_record - (h * 10000)) / 100;
			s = m_rankingData.m_record % 100;

			m_recordFontObj = new FontObj();
			m_recordFontObj.setTransXYZ(132.0f, -34.0f, 0.0f);
			m_recordFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_recordFontObj.setParentObj(m_baseObj);
			m_recordFontObj.setSize(20);
			m_recordFontObj.setColor(0.0f, 0.0f, 0.0f, 1.0f);
			m_recordFontObj.text(string.Format("{0:00}:{1:00}.{2:00}", h, m, s));
		}
		else{
			m_recordFontObj = new FontObj();
			m_recordFontObj.setTransXYZ(132.0f, -34.0f, 0.0f);
			m_recordFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_recordFontObj.setParentObj(m_baseObj);
			m_recordFontObj.setSize(20);
			m_recordFontObj.setColor(0.0f, 0.0f, 0.0f, 1.0f);
			m_recordFontObj.text(m_rankingData.m_record.ToString());
		}
		
		// A date of 0 gets no label; otherwise the value is passed as a UTC Unix time to
		// UserInfo.convertUtcUnixToJstStr.
		if(m_rankingData.m_date != 0){
			m_dateFontObj = new FontObj();
			m_dateFontObj.setTransXYZ(420.0f, -34.0f, 0.0f);
			m_dateFontObj.setPlacement(FontObj.PLACE.RIGHT);
			m_dateFontObj.setParentObj(m_baseObj);
			m_dateFontObj.setSize(16);
			m_dateFontObj.setColor(0.0f, 0.0f, 0.0f, 1.0f);
			m_dateFontObj.text(UserInfo.convertUtcUnixToJstStr(m_rankingData.m_date));
		}
	}
	
	/// <summary>
	/// rankDay selects the frame of seq 15 for the marker at (-348, 45), which is parented to this
	/// object rather than the background. The name plate is created only when data is non-null.
	/// </summary>
	public void setupMy(RankingSingleData data, int rankDay = 0)
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/ranking.bytes");
		m_baseObj.changeSeq(14, false);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setUVSqueezeFlag(true, 1.0f);
		m_baseObj.setParentObj(this);
		
		if(data != null){
			m_nameBaseObj = new SS5AnimeObj();
			m_nameBaseObj.load("Graphics/UI/anim/ranking.bytes");
			m_nameBaseObj.changeSeq(17, false);
			m_nameBaseObj.setTransXYZ(118.0f, 42, 0.0f);
			m_nameBaseObj.setParentObj(m_baseObj);
		}
		
		m_rankDayObj = new SS5AnimeObj();
		m_rankDayObj.load("Graphics/UI/anim/ranking.bytes");
		m_rankDayObj.changeSeq2(15, rankDay, false);
		m_rankDayObj.setTransXYZ(-348.0f, 45.0f, 0.0f);
		m_rankDayObj.setParentObj(this);
		
		// Counts the decimal digits of the rank: 345 divides to 34 and then 3, giving idx 3. The
		// right-placed digits go to -392 + 3 * 8 = -368 and the suffix glyph (seq 37, frame 10) 18
		// units further at -350, so each extra digit shifts both right by 8.
		if(data != null && data.m_ranking > 0){
			int idx = 1;
			int work = data.m_ranking;
			while(true){
				if((work / 10) == 0){
					break;
				}
				work /= 10;
				idx++;
			}
		
			m_rankingNumObj = new NumObj(idx, 16.0f);
			m_rankingNumObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankingNumObj.setNumTransXYZ(-392.0f + (idx * 8), -10.0f, 0.0f);
			m_rankingNumObj.setNumSeq(37);
			m_rankingNumObj.setNum(data.m_ranking, true);
			m_rankingNumObj.setPlacement(NumObj.PLACEMENT.RIGHT);
			m_rankingNumObj.setParentObj(m_baseObj);
			
			m_rankingRankMojiObj = new SS5AnimeObj();
			m_rankingRankMojiObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankingRankMojiObj.changeSeq2(37, 10, false);
			m_rankingRankMojiObj.setTransXYZ(-392.0f + (idx * 8) + 18.0f, -10.0f, 0.0f);
			m_rankingRankMojiObj.setParentObj(m_baseObj);
		}
		else{
			m_rankingRankMojiObj = new SS5AnimeObj();
			m_rankingRankMojiObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankingRankMojiObj.changeSeq(38, false);
			m_rankingRankMojiObj.setTransXYZ(-374.0f, -10.0f, 0.0f);
			m_rankingRankMojiObj.setParentObj(m_baseObj);
		}
		
		setup(data);
	}
	
	/// <summary>
	/// data must be non-null, since its rank is read at once. num chooses the style: 0, 1 and 2
	/// each get their own background (seq 10 to 12) and name plate frame (1 to 3), while every
	/// other value shares seq 13 and frame 4.
	/// </summary>
	public void setupTop10(int num, RankingSingleData data)
	{
		m_num = data.m_ranking - 1;
		int seq = 0;
		
		if(num == 0){
			seq = 0;
		}
		else if(num == 1){
			seq = 1;
		}
		else if(num == 2){
			seq = 2;
		}
		else{
			seq = 3;
		}
		
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/ranking.bytes");
		m_baseObj.changeSeq(10 + seq, false);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setUVSqueezeFlag(true, 1.0f);
		m_baseObj.setParentObj(this);
		
		m_nameBaseObj = new SS5AnimeObj();
		m_nameBaseObj.load("Graphics/UI/anim/ranking.bytes");
		m_nameBaseObj.changeSeq2(17, 1 + seq, false);
		m_nameBaseObj.setTransXYZ(118.0f, 42, 0.0f);
		m_nameBaseObj.setParentObj(m_baseObj);
		
		// Positions 0 to 9 use a prebuilt frame of seq 20 indexed by num. From 10 on, the rank is
		// drawn in digits as in setupMy, but at y -8 instead of -10.
		if(num < 10){
			m_rankingObj = new SS5AnimeObj();
			m_rankingObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankingObj.setTransXYZ(-350.0f, 0.0f, 0.0f);
			m_rankingObj.setUVSqueezeFlag(true, 1.0f);
			m_rankingObj.setParentObj(m_baseObj);
			m_rankingObj.changeSeq2(20, num, false);
		}
		else{
			int idx = 1;
			int work = data.m_ranking;
			while(true){
				if((work / 10) == 0){
					break;
				}
				work /= 10;
				idx++;
			}
			
			m_rankingNumObj = new NumObj(idx, 16.0f);
			m_rankingNumObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankingNumObj.setNumTransXYZ(-392.0f + (idx * 8), -8.0f, 0.0f);
			m_rankingNumObj.setNumSeq(37);
			m_rankingNumObj.setNum(data.m_ranking, true);
			m_rankingNumObj.setPlacement(NumObj.PLACEMENT.RIGHT);
			m_rankingNumObj.setParentObj(m_baseObj);
			
			m_rankingRankMojiObj = new SS5AnimeObj();
			m_rankingRankMojiObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankingRankMojiObj.changeSeq2(37, 10, false);
			m_rankingRankMojiObj.setTransXYZ(-392.0f + (idx * 8) + 18.0f, -8.0f, 0.0f);
			m_rankingRankMojiObj.setParentObj(m_baseObj);
		}
		
		setup(data);
	}
	
	/// <summary>
	/// Must follow setupMy or setupTop10; without a background it returns without creating
	/// anything. The button sits at x 380 on the background and accepts touches only inside the
	/// restricted rectangle.
	/// </summary>
	public void createRaceButton()
	{
		if(m_baseObj == null){
			return;
		}
		
		m_raceButtonObj = new MenuButtonObj();
		m_raceButtonObj.load("Graphics/UI/anim/ranking.bytes");
		m_raceButtonObj.setTransXYZ(380.0f, 0.0f, 0.0f);
		m_raceButtonObj.changeSeq(24);
		m_raceButtonObj.setSize(100.0f, 70.0f);
		m_raceButtonObj.setParentObj(m_baseObj);
		m_raceButtonObj.regist("レースへ");
		m_raceButtonObj.setTouchAreaRestrict(-568.0f, DisplayPos.TOP - 96.0f, 568.0f, DisplayPos.BOTTOM);		
	}
	
	public RankingSingleData getRankingSingleData()
	{
		return(m_rankingData);
	}
	
	/// <summary>
	/// Re-reads m_friend and switches the marker to frame 1 or 0 to match. Rows with no data, or
	/// with a nonzero m_myFlag, have no marker and are left alone.
	/// </summary>
	public void updataFriend()
	{
		if(m_rankingData == null){
			return;
		}
		
		if(m_friendObj == null){
			return;
		}
		
		if(m_rankingData.m_friend == 1){
			m_friendObj.changeSeq2(23, 1, false);
		}
		else{
			m_friendObj.changeSeq2(23, 0, false);
		}
	}
}
