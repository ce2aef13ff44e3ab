using Xunit;

// 起動 (GameMain)、タイトル、新しいプレイヤーの登録からホームまで
public class StartTests
{
	[Fact]
	public void gameMainStartsTheTitleAndDrawsItsCaution()
	{
		Game.boot();
		Game.run(5);
		Assert.IsType<TitleScene>(SceneManager.m_nowScene);
		Assert.True(Game.shows("◆注意◆"));
	}

	[Fact]
	public void newPlayerReachesHomeWithTheServersData()
	{
		Game.newPlayer("テスト花子");
		Assert.True(Game.shows("テスト花子"));
		Assert.Equal("テスト花子", UserInfo.NAME);
		Assert.Equal(10000, UserInfo.MONEY);
	}
}
