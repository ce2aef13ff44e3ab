using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// サーバーとの通信 (StWWW、CommonScene.networkConnectExec) の送り直しとエラー、ホームが使うマスターデータ
public class LinkTests
{
	// 答えないサーバー (hang なら接続を開いたまま、でなければすぐ切る) でタイトルの最初の通信をし、
	// window が出るまでの接続の数を確かめ、本物のサーバーに替えて OK で送り直すとタイトルが進む
	static void failingServer(bool hang, string window, int tries)
	{
		// Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port, n = 0;
		// The background thread counts each accepted connection; Stop makes AcceptSocket throw
		// SocketException, which ends the loop.
		new Thread(() => { try { while (true) { Socket s = l.AcceptSocket(); n++; if (!hang) s.Close(); } } catch (SocketException) { } }) { IsBackground = true }.Start();
		try {
			Game.boot();	// 最初の通信はこの後 (注意書きの後)
			// The address is switched only after boot, because the title's first request is sent
			// later.
			StWWW.SERVER_ADDRESS = "http://127.0.0.1:" + port + "/";
			Game.until(() => Game.shows(window));
			Assert.Equal(tries, n);
			l.Stop();
			using (GameServer.start(port)) {
				Game.press(CommonWindowObj.B_OK);
				Game.until(() => Game.shows("Version"));
			}
		} finally {
			// Restores the shared address and timeout even when an assertion fails, so later tests
			// still reach Game.server.
			StWWW.SERVER_ADDRESS = Game.server.url;
			WWW.timeoutSeconds = 10;
		}
	}

	// 通信できなければ 30 フレームおきに 5 回まで送り直し、それでもだめなら通信エラーのウィンドウ
	[Fact]
	public void aFailedRequestIsRetriedFiveTimesThenTheConnectErrorWindowResendsIt()
	{
		// 6 connections: the first attempt and 5 retries.
		failingServer(false, "◆通信エラー◆", 6);
	}

	[Fact]
	public void aRequestThatTimesOutShowsTheTimeoutWindowWhichResendsIt()
	{
		WWW.timeoutSeconds = 0.5;
		// With the server holding the connection, a 0.5 s timeout ends the single attempt.
		failingServer(true, "◆タイムアウト◆", 1);
	}

	// TUID が消えていたら (sts 800) getTuid.php で取り直し、新しい TUID で元の通信を送り直す
	[Fact]
	public void aLostTuidIsFetchedAgainAndTheRequestResent()
	{
		Game.newPlayer("TUID");
		Game.boot(false);
		// The next loginCheck answers with sts 800.
		GameServer.failNext("loginCheck", 800);
		Game.until(() => { Game.tap(0, 0); return SceneManager.m_nowScene is MenuHomeScene; });
		string tuid = UserInfo.TUID;
		Game.until(() => { Game.tap(0, 0); return Game.inScene<MenuHomeScene>() && Game.shows("TUID"); });
		Assert.NotEqual(tuid, UserInfo.TUID);
		Assert.Equal(3, UserInfo.NUM_RECEIVE_BOX);
	}

	// ホームのランクゲージと経験値: 次のランクの開始経験値 (最大ランクは 0)。図鑑は持っているものだけ
	[Fact]
	public void theMasterDataAnswersWhatTheHomeAsks()
	{
		Game.newPlayer("マスター");
		// Rank 0 and the top rank 10 both give 0.
		Assert.Equal((0, 100, 300, 0), (DatabaseManager.getRankNextExp(0), DatabaseManager.getRankNextExp(1), DatabaseManager.getRankNextExp(2), DatabaseManager.getRankNextExp(10)));
		Assert.True(DatabaseManager.checkCollectionP(UserInfo.getHomePorterID()));
		Assert.Single(DatabaseManager.getPorter().FindAll(p => p.m_collection == 1));
	}
}
