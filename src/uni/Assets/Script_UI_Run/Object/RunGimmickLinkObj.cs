/// <summary>
/// An animation object that draws through an SS5AnimePlayer passed in by setAnimePlayer. Its exec
/// only recalculates the matrix, and init and exit do nothing.
/// </summary>
public class RunGimmickLinkObj : SS5AnimeObj
{
  public override void init()
  {
  }
  public override void exec()
  {
    calcMatrix();
  }
  public override void draw()
  {
    base.draw();
  }
  public override void exit()
  {
  }
  public void setAnimePlayer(SS5AnimePlayer animePlayer)
  {
    m_ssaPlayer = animePlayer;
  }
  // 親に固定 (アニメは親が進め、exec/draw も親から呼ばれるので設定することはない)
  public void setFixed(bool flag)
  {
  }
}
