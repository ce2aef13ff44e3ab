//==============================
// タッチエフェクトオブジェクト
//==============================

public class TouchEffectObj : SS5AnimeObj
{
    public override void init()
    {
        base.init();
    }

    public override void exec()
    {
        // The object kills itself once its animation has ended, and base.exec still runs on that
        // last frame.
        if(checkAnimEnd())
        {
            kill();
        }

        base.exec();
    }

    public override void draw()
    {
        base.draw();
    }

    public override void exit()
    {
        base.exit();
    }
}
