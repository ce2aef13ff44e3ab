/*
 * Builds the drop-rate panel for a gacha lineup, showing a percentage per rarity plus explanatory
 * notes. The first entry's m_kind picks one of three layouts. Kinds 1 and 2 show paid-sphere and
 * free-sphere rates, kind 3 shows paid-sphere and buddy-gacha-point rates, and kind 4 shows point
 * rates only. Any other kind, a null list or an empty list leaves only the background. Text
 * objects are parented to the background animation and badges to this object. exec hides the whole
 * panel when its world y leaves ±640, and draw follows that decision.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachalineupExObj : BaseObj
{
    protected SS5AnimeObj m_baseObj;
    protected List<SS5AnimeObj> m_animObjList;
    protected List<FontObj> m_fontObjList;

    /// <summary>
    /// The flag is recomputed on every exec. Its initial true only matters if draw runs before the
    /// first exec.
    /// </summary>
    protected bool m_drawFlag = true;

    override public void init()
    {
    }

    override public void exec()
    {
        calcMatrix();

        m_drawFlag = true;
        // m13 is the panel's world y after scrolling. Outside the range -640 to 640, both the
        // child updates and the drawing are skipped.
        if (m_mat.m13 > 640f)
        {
            m_drawFlag = false;
        }
        else if (m_mat.m13 < -640f)
        {
            m_drawFlag = false;
        }

        if (!m_drawFlag) return;

        if (m_baseObj != null)
            m_baseObj.exec();

        // These lists are created in setup, so setup must be called before exec or draw.
        for (int a = 0; a < m_animObjList.Count; a++)
        {
            m_animObjList[a].exec();
        }

        for (int a = 0; a < m_fontObjList.Count; a++)
        {
            m_fontObjList[a].exec();
        }
    }

    override public void draw()
    {
        if (!m_drawFlag) return;

        if (m_baseObj != null)
            m_baseObj.draw();

        for (int a = 0; a < m_animObjList.Count; a++)
        {
            m_animObjList[a].draw();
        }

        for (int a = 0; a < m_fontObjList.Count; a++)
        {
            m_fontObjList[a].draw();
        }
    }

    override public void exit()
    {
    }

    public void setup(List<GachaLineupRarity> list)
    {
        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/gacha.bytes");
        m_baseObj.changeSeq(1, false);
        m_baseObj.setUVSqueezeFlag(true, 1f);
        m_baseObj.setParentObj(this);

        // The lists are created before the empty check, so the loops in exec and draw still work
        // when no rows are added.
        m_animObjList = new List<SS5AnimeObj>();
        m_fontObjList = new List<FontObj>();

        if (list == null || list.Count == 0) return;

        // Only the first entry's m_kind chooses the layout. The kinds of later entries are never
        // read, but their rarity and probability fields are.
        if (list[0].m_kind == 1 || list[0].m_kind == 2)
        {
            setupPR(list[0].m_kind, list);
        }
        else if (list[0].m_kind == 3)
        {
            setupPair(list);
        }
        else if (list[0].m_kind == 4)
        {
            setupPoint(list);
        }
    }

    public void setupPR(int kind, List<GachaLineupRarity> list)
    {
        SS5AnimeObj anim = null;
        FontObj font = null;

        // The two badges sit just left of the two headers: variant 0 at y 160 beside the paid
        // header at 164, and variant 1 at y 50 beside the free header at 54.
        anim = new SS5AnimeObj();
        anim.load("Graphics/UI/anim/gacha.bytes");
        anim.changeSeq2(27, 0, false);
        anim.setTransXYZ(-200, 160, 0f);
        anim.setParentObj(this);
        m_animObjList.Add(anim);

        anim = new SS5AnimeObj();
        anim.load("Graphics/UI/anim/gacha.bytes");
        anim.changeSeq2(27, 1, false);
        anim.setTransXYZ(-200, 50, 0f);
        anim.setParentObj(this);
        m_animObjList.Add(anim);


        font = new FontObj();
        font.setTransXYZ(28, 164, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(24);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("有償スフィアでまわした場合の排出率");
        font.setPlacement(FontObj.PLACE.CENTER);
        m_fontObjList.Add(font);

        font = new FontObj();
        font.setTransXYZ(28, 54, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(24);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("無償スフィアでまわした場合の排出率");
        font.setPlacement(FontObj.PLACE.CENTER);
        m_fontObjList.Add(font);

        // The probabilities are stored in hundredths of a percent and divided as floats. For
        // example, m_prob_pay = 350 is shown as "3.5%".
        int cnt = 0;

        cnt = list.Count;
        for (int a = 0; a < cnt; a++)
        {
            font = new FontObj();
            font.setParentObj(m_baseObj);
            font.setSize(28);
            font.setColor(1f, 1f, 1f, 1f);
            font.text("★" + list[a].m_rarity.ToString() + "  ", new Color(0.2f, 0.9f, 0f));
            font.textAdd((list[a].m_prob_pay / 100f).ToString() + "%", new Color(1f, 1f, 1f));
            font.setPlacement(FontObj.PLACE.CENTER);
            // Columns are centred on x 0 for 2 or 3 entries: 2 gives -128 and 128, and 3 gives
            // -192, 0 and 192. Four entries use -288, -96, 96 and 288. Any other count never calls
            // setTransXYZ, so the text keeps whatever position FontObj starts with.
            if (cnt == 2)
                font.setTransXYZ(-128 + a * 256, 116, 0f);
            else if (cnt == 3)
                font.setTransXYZ(-192 + a * 192, 116, 0f);
            else if (cnt == 4)
                font.setTransXYZ(-288 + a * 192, 116, 0f);
            m_fontObjList.Add(font);
        }

        // The second rate row uses the same column rule at y 6, fed by m_prob_free instead of
        // m_prob_pay.
        cnt = list.Count;
        for (int a = 0; a < cnt; a++)
        {
            font = new FontObj();
            font.setParentObj(m_baseObj);
            font.setSize(28);
            font.setColor(1f, 1f, 1f, 1f);
            font.text("★" + list[a].m_rarity.ToString() + "  ", new Color(0.2f, 0.9f, 0f));
            font.textAdd((list[a].m_prob_free / 100f).ToString() + "%", new Color(1f, 1f, 1f));
            font.setPlacement(FontObj.PLACE.CENTER);
            if (cnt == 2)
                font.setTransXYZ(-128 + a * 256, 6, 0f);
            else if (cnt == 3)
                font.setTransXYZ(-192 + a * 192, 6, 0f);
            else if (cnt == 4)
                font.setTransXYZ(-288 + a * 192, 6, 0f);
            m_fontObjList.Add(font);
        }

        // The notes are left-aligned at x -464 and step down 28 units per line from y -56. Each
        // note mixes a white prefix with a yellow body by using text followed by textAdd.
        font = new FontObj();
        font.setTransXYZ(-464, -56, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("※有償スフィアは");
        font.textAdd("100%の確率で「アイテムスロット」が1枠ついたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);

        font = new FontObj();
        font.setTransXYZ(-464, -84, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("※無償スフィアは");
        font.textAdd("10%の確率で「アイテムスロット」が1枠ついたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);

        font = new FontObj();
        font.setTransXYZ(-464, -112, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("※稀に");
        // Kind 1 names the locked trait in this note. Any other kind that reaches this point (only
        // 2 can) names the ability.
        if (kind == 1)
        {
            font.textAdd("「特性」の鍵が外れたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        }
        else
        {
            font.textAdd("「アビリティ」の鍵が外れたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        }
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);

        font = new FontObj();
        // This line is indented to x -442 because it continues the previous note instead of
        // starting a new one with a mark.
        font.setTransXYZ(-442, -140, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("有償スフィアでまわしたほうがその確率は高くなります。");
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);

        // This whole line is set in yellow through setColor rather than through textAdd.
        font = new FontObj();
        font.setTransXYZ(-464, -168, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 0f, 1f);
        font.text("有償スフィア「10回まわす」のみ★4以上のレアリティが1体確定で排出されます。");
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);
    }

    /// <summary>
    /// The point layout has a single header centred at x 0 and one rate row at y 116 fed by
    /// m_prob_point. It adds no badges, so m_animObjList stays empty.
    /// </summary>
    public void setupPoint(List<GachaLineupRarity> list)
    {
        FontObj font = null;

        font = new FontObj();
        font.setTransXYZ(0, 164, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(24);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("排出率");
        font.setPlacement(FontObj.PLACE.CENTER);
        m_fontObjList.Add(font);

        int cnt = 0;

        // The column rule is the same as in setupPR, and counts other than 2, 3 or 4 again keep
        // the default position.
        cnt = list.Count;
        for (int a = 0; a < cnt; a++)
        {
            font = new FontObj();
            font.setParentObj(m_baseObj);
            font.setSize(28);
            font.setColor(1f, 1f, 1f, 1f);
            font.text("★" + list[a].m_rarity.ToString() + "  ", new Color(0.2f, 0.9f, 0f));
            font.textAdd((list[a].m_prob_point / 100f).ToString() + "%", new Color(1f, 1f, 1f));
            font.setPlacement(FontObj.PLACE.CENTER);
            if (cnt == 2)
                font.setTransXYZ(-128 + a * 256, 116, 0f);
            else if (cnt == 3)
                font.setTransXYZ(-192 + a * 192, 116, 0f);
            else if (cnt == 4)
                font.setTransXYZ(-288 + a * 192, 116, 0f);
            m_fontObjList.Add(font);
        }

        font = new FontObj();
        font.setTransXYZ(-464, -56, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("※");
        font.textAdd("1%の確率で「アイテムスロット」が1枠ついたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);

        font = new FontObj();
        font.setTransXYZ(-464, -84, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("※稀に");
        font.textAdd("「特性」または「アビリティ」の鍵が外れたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);
    }

    /// <summary>
    /// The pair layout shows a single badge beside the paid header. The first row reads m_prob_pay
    /// and the second reads m_prob_point.
    /// </summary>
    public void setupPair(List<GachaLineupRarity> list)
    {
        SS5AnimeObj anim = null;
        FontObj font = null;

        anim = new SS5AnimeObj();
        anim.load("Graphics/UI/anim/gacha.bytes");
        anim.changeSeq2(27, 0, false);
        anim.setTransXYZ(-200, 160, 0f);
        anim.setParentObj(this);
        m_animObjList.Add(anim);

        font = new FontObj();
        font.setTransXYZ(28, 164, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(24);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("有償スフィアでまわした場合の排出率");
        font.setPlacement(FontObj.PLACE.CENTER);
        m_fontObjList.Add(font);

        // This header is centred at x 0 rather than 28 like the paid header above it.
        font = new FontObj();
        font.setTransXYZ(0, 54, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(24);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("バディガチャポイントでまわした場合の排出率");
        font.setPlacement(FontObj.PLACE.CENTER);
        m_fontObjList.Add(font);

        int cnt = 0;

        cnt = list.Count;
        for (int a = 0; a < cnt; a++)
        {
            font = new FontObj();
            font.setParentObj(m_baseObj);
            font.setSize(28);
            font.setColor(1f, 1f, 1f, 1f);
            font.text("★" + list[a].m_rarity.ToString() + "  ", new Color(0.2f, 0.9f, 0f));
            font.textAdd((list[a].m_prob_pay / 100f).ToString() + "%", new Color(1f, 1f, 1f));
            font.setPlacement(FontObj.PLACE.CENTER);
            if (cnt == 2)
                font.setTransXYZ(-128 + a * 256, 116, 0f);
            else if (cnt == 3)
                font.setTransXYZ(-192 + a * 192, 116, 0f);
            else if (cnt == 4)
                font.setTransXYZ(-288 + a * 192, 116, 0f);
            m_fontObjList.Add(font);
        }

        // This second row reuses the column positions at y 6 but takes m_prob_point, the same
        // field that setupPoint shows.
        cnt = list.Count;
        for (int a = 0; a < cnt; a++)
        {
            font = new FontObj();
            font.setParentObj(m_baseObj);
            font.setSize(28);
            font.setColor(1f, 1f, 1f, 1f);
            font.text("★" + list[a].m_rarity.ToString() + "  ", new Color(0.2f, 0.9f, 0f));
            font.textAdd((list[a].m_prob_point / 100f).ToString() + "%", new Color(1f, 1f, 1f));
            font.setPlacement(FontObj.PLACE.CENTER);
            if (cnt == 2)
                font.setTransXYZ(-128 + a * 256, 6, 0f);
            else if (cnt == 3)
                font.setTransXYZ(-192 + a * 192, 6, 0f);
            else if (cnt == 4)
                font.setTransXYZ(-288 + a * 192, 6, 0f);
            m_fontObjList.Add(font);
        }

        font = new FontObj();
        font.setTransXYZ(-464, -56, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("※有償スフィアは");
        font.textAdd("100%の確率で「アイテムスロット」が1枠ついたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);

        font = new FontObj();
        font.setTransXYZ(-464, -84, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("※バディガチャポイントは");
        font.textAdd("50%の確率で「アイテムスロット」が1枠ついたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);

        font = new FontObj();
        font.setTransXYZ(-464, -112, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("※稀に");
        font.textAdd("「特性」または「アビリティ」の鍵が外れたキャラが排出されます。", new Color(1f, 1f, 0f, 1f));
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);

        // This unmarked line at x -442 continues the note directly above it, matching the layout
        // in setupPR.
        font = new FontObj();
        font.setTransXYZ(-442, -140, 0f);
        font.setParentObj(m_baseObj);
        font.setSize(22);
        font.setColor(1f, 1f, 1f, 1f);
        font.text("有償スフィアでまわしたほうがその確率は高くなります。");
        font.setPlacement(FontObj.PLACE.LEFT);
        m_fontObjList.Add(font);
    }
}
