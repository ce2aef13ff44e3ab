/*
 * Shows an integer as a row of digit objects, one per slot, with slot 0 holding the highest digit
 * and the last slot the ones digit. setNum clamps the value, writes each digit into its slot and
 * sets how many low-order slots are live. exec, draw, setDelay, checkAnimEnd and setPlacement then
 * act only on those live slots. Position, color, texture, parent and camera settings go to every
 * slot.
 */
using UnityEngine;

/// <summary>
/// 数値を表示させるよ
/// </summary>
public class NumObj : BaseObj
{
    public enum PLACEMENT
    {
        RIGHT,
        LEFT,
        CENTER,
        MAX,
    };
    /// <summary>
    /// Last value given to setNum; it starts at -1 so the first call with any other value writes
    /// the digits.
    /// </summary>
    protected int m_number;
    /// <summary>
    /// After setNum this holds from 1 to m_maxfig live slots, always counted back from the ones
    /// slot.
    /// </summary>
    protected int m_figure;             // 表示桁数
    protected int m_maxfig;             // 最大桁数
    protected float m_width;            // 幅
    /// <summary>
    /// Passed to changeSeq2 with each digit, so a new offset only shows after the next setNum with
    /// a different value.
    /// </summary>
    protected int m_seqOffset;          // もしアニメーションが数字別にあった時の０のオフセット
    protected NumSingleObj[] m_numObj;  // 桁の数
    protected PLACEMENT m_placement = PLACEMENT.LEFT;


    public NumObj(int maxfig, float width)
    {
        m_number = -1;
        m_figure = maxfig;
        m_maxfig = maxfig;
        m_width = width;
        m_seqOffset = 0;
        m_numObj = null;
        m_numObj = new NumSingleObj[m_maxfig];
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i] = new NumSingleObj();
            // Slots start laid out left to right in m_width steps from the origin.
            m_numObj[i].setTransXYZ(m_width * i, 0.0f, 0.0f);
        }
    }

    public override void init()
    {
        base.init();
    }
    public override void exec()
    {
        // Index m_maxfig-1-i walks up from the ones slot, so leading slots hidden by zeroSpace are
        // neither updated nor drawn.
        for (int i = 0; i < m_figure; ++i)
        {
            m_numObj[m_maxfig-1-i].exec();
        }
    }
    public override void draw()
    {
        for (int i = 0; i < m_figure; ++i)
        {
            m_numObj[m_maxfig-1-i].draw();
        }
    }
    public override void exit()
    {
        base.exit();
    }
    public void load(string path)
    {
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].load(path);
        }
    }
    public void setAnim(string path)
    {
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].load(path);
        }
    }

    //パスセッティング
    public void setTexture(int index, string path)
    {
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].setTexturePath(index, path);
        }
    }

    public void setNumTransXYZ(float x, float y, float z)
    {
        // Lays out every slot, hidden ones included, left to right from the new position,
        // replacing any setPlacement layout.
        m_trans.Set(x, y, z);
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].setTransXYZ(m_trans.x + (m_width * i), m_trans.y, m_trans.z);
        }
    }

    public void setNumTransTopXYZ(float x, float y, float z)
    {
        // The base setter updates m_trans, which is read back here to lay out every slot left to
        // right.
        setTransTopXYZ(x, y, z);
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].setTransXYZ(m_trans.x + (m_width * i), m_trans.y, m_trans.z);
        }
    }

    public void setNumTransBottomXYZ(float x, float y, float z)
    {
        setTransBottomXYZ(x, y, z);
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].setTransXYZ(m_trans.x + (m_width * i), m_trans.y, m_trans.z);
        }
    }

    //色設定
    public void setNumColor(float r, float g, float b, float a)
    {
        m_color = new Color(r, g, b, a);
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].setColor(r, g, b, a);
        }
    }
    //数値セット
    public void setNum(int num, bool zeroSpace = false)
    {
        // A repeated value returns at once, even if zeroSpace differs, so the digits and m_figure
        // stay as they were.
        if (num == m_number)
        {
            return;
        }
        m_number = num;
        int number = m_number;
        int num2 = 0;
        int n = 1;      // 最大桁数となる数値調整用
        // Builds num2 as the largest value the slots can show and n as 10 to the power m_maxfig;
        // for 3 slots num2 is 999 and n is 1000.
        for (int i = 0; i < m_maxfig; ++i)
        {
            num2 += 9 * n;
            n *= 10;
        }
        // 桁数分放り込んだ数値以上に表示がでてきたので最大値で丸めこみ
        if(m_number >= n)
        {
            number = num2;
        }

        if (zeroSpace)  // 先頭に必要ない０があったら
        {
            bool flag = false;
            m_figure = 0;
            int num3 = number;
            // n becomes the place value of slot 0, 100 for 3 slots; each pass gives that slot num3
            // / n, keeps the remainder and drops n one place.
            n /= 10;
            for (int i = 0; i < m_maxfig; i++)
            {
                m_numObj[i].changeSeq2(m_seqOffset, num3 / n, false);
                // m_figure counts slots from the first nonzero digit on; with 3 slots and 42 the
                // slots get 0, 4, 2 and m_figure ends at 2.
                if (!flag && m_numObj[i].getSeq2Num() != 0)
                {
                    flag = true;
                }
                if (flag)
                {
                    m_figure++;
                }

                if (n == 1)
                {
                    break;
                }
                num3 %= n;
                n /= 10;
            }

            // もし数値が全部０だったら一桁だけは０を表示するように
            if(m_figure <= 0)
            {
                m_figure = 1;
            }
        }
        else
        {
            int num3 = number;
            n /= 10;
            for (int i = 0; i < m_maxfig; i++)
            {
                m_numObj[i].changeSeq2(m_seqOffset, num3 / n, false);
                if (n == 1)
                {
                    break;
                }
                num3 %= n;
                n /= 10;
            }
            // Without zeroSpace every slot stays live and leading zeros are shown.
            m_figure = m_maxfig;
        }

    }

    // ディレイセット
    public void setDelay(int frame, bool revers=false)
    {
        // By default the highest live digit gets delay 0 and each lower digit one more step; with
        // 3 live digits and frame 5 the delays run 0, 5, 10 from the left, and revers gives 10, 5,
        // 0.
        if (revers)
        {
            for (int i = 0; i < m_figure; ++i)
            {
                m_numObj[m_maxfig - 1 - i].setDelayTiemr(frame * i);
            }
        }
        else
        {
            for (int i = 0; i < m_figure; ++i)
            {
                m_numObj[m_maxfig - 1 - i].setDelayTiemr(frame * (m_figure - 1 - i));
            }
        }
    }

    // アニメ終了チェック
    public bool checkAnimEnd()
    {
        // True only once every live slot reports that its animation has ended.
        for (int i = 0; i < m_figure; ++i)
        {
            if (m_numObj[m_maxfig - 1 - i].checkAnimEnd() == false)
            {
                return false;
            }
        }
        return true;
    }
    // アニメオフセット
    public void setNumSeq(int seq)
    {
        m_seqOffset = seq;
    }
    public override void setParentObj(BaseObj obj)
    {
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].setParentObj(obj);
        }
    }

    public override void setCameraTrase(bool flag)
    {
        for (int i = 0; i < m_maxfig; ++i)
        {
            m_numObj[i].setCameraTrase(flag);
        }
    }

    // 画面に固定する
    public void setFixed(bool flag) { setCameraTrase(!flag); }

    //Setter
    public void setPlacement(PLACEMENT placement)
    {
        m_placement = placement;
        // diff counts the hidden leading slots, so live slots are indexes diff to m_maxfig-1;
        // hidden slots keep their old positions.
        int diff = m_maxfig - m_figure;
        switch (m_placement)
        {
            // LEFT puts the highest live digit at m_trans.x and steps right; with 5 slots, 2 live
            // and width 10, slots 3 and 4 land at x and x+10.
            case PLACEMENT.LEFT:
                for (int i = 0; i < m_figure; ++i)
                {
                    m_numObj[i + diff].setTransXYZ(m_trans.x + (m_width * i), m_trans.y, m_trans.z);
                }
                break;
            // RIGHT puts the ones digit at m_trans.x and steps left.
            case PLACEMENT.RIGHT:
                for (int i = 0; i < m_figure; ++i)
                {
                    m_numObj[m_maxfig - i - 1].setTransXYZ(m_trans.x - (m_width * i), m_trans.y, m_trans.z);
                }
                break;
            // CENTER shifts the RIGHT layout by half the row's span; with 3 live digits and width
            // 10 they sit at x-10, x and x+10. MAX matches no case and moves nothing.
            case PLACEMENT.CENTER:
                for (int i = 0; i < m_figure; ++i)
                {
                    m_numObj[m_maxfig - i - 1].setTransXYZ(m_trans.x - (m_width * i) + ((m_width * (m_figure - 1)) / 2), m_trans.y, m_trans.z);
                }
                break;
        }

    }
}
