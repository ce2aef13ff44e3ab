/*
 * Checks the building blocks under the screens directly: the TaskManager's exec and draw lists,
 * MenuButtonObj presses seen through ButtonManager, and the FadeMoveObj slide. The task test logs
 * every call through a small BaseTask subclass, the button test feeds one touch per frame through
 * UnityPlayer.frame, and the slide test steps fadeMoveExec by hand.
 */
using System.Collections.Generic;
using Xunit;

// 画面の下の枠組み: タスクの順と kill、ボタンの当たりとキー、横から出入りする表示物
public class FrameworkTests
{
	class Task : BaseTask
	{
		public static List<string> log = new List<string>();
		readonly string m_name;
		public Task(string name) { m_name = name; }
		public override void exec() { log.Add("e" + m_name); }
		public override void draw() { log.Add("d" + m_name); }
		public override void exit() { log.Add("x" + m_name); }
	}

	// 実行は実行順のリストごと、描画は描画順のリストごと。addHead は先頭、addTaskBack は指定の後ろ。
	// kill したものは実行も描画もされず、removeKillFlagTask で exit が一度呼ばれて外れる
	[Fact]
	public void tasksRunByTheirOrdersAndKilledOnesLeave()
	{
		TaskManager man = new TaskManager(2, 2);
		Task a = new Task("A"), b = new Task("B"), c = new Task("C"), d = new Task("D");
		man.addTail(a, 1, 0);
		man.addTail(b, 0, 1);
		man.addHead(c, 1, 0);
		man.addTaskBack(d, c);
		Task.log.Clear();
		man.execTask();
		man.drawTask();
		// addTail takes the exec list, then the draw list. Exec list 0 holds B and list 1 holds C,
		// D, A, while draw list 0 holds C, D, A and draw list 1 holds B.
		Assert.Equal("eB eC eD eA dC dD dA dB", string.Join(" ", Task.log));

		Task.log.Clear();
		d.kill();
		// Bit 0 skips exec list 0, so B gets no exec this time but is still drawn.
		man.setExecSkipFlag(1u << 0);
		man.execTask();
		man.drawTask();
		man.removeKillFlagTask();
		// removeKillFlagTask is called twice so that the single xD in the log proves exit runs
		// only once.
		man.removeKillFlagTask();
		Assert.Equal("eC eA dC dA dB xD", string.Join(" ", Task.log));
	}

	// 押した所も離した所も位置の周りの setSize の矩形の中なら一度だけ押下。外で離す、外を押す、スリープ中は押下でない。
	// 同じキーで登録し直すと新しいボタンだけが残る
	[Fact]
	public void aButtonIsPressedByATouchThatStartsAndEndsInItsRect()
	{
		Game.boot();
		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/common.bytes");
		button.setTransXYZ(100f, 50f, 0f);
		button.setSize(80f, 40f);
		button.regist("試し");
		// Each argument is one frame, either a touch point or null for no touch, and the press is
		// read after the last frame.
		bool press(params (float, float)?[] touches)
		{
			foreach ((float, float)? t in touches) { UnityPlayer.frame(t); button.exec(); }
			return ButtonManager.checkPressKey("試し");
		}
		// Position 100,50 with size 80x40 gives the rect x 60 to 140 and y 30 to 70, so 139,69 is
		// inside, while 141,50 and 100,80 are outside.
		Assert.True(press((139f, 69f), null));
		Assert.False(press(null, null));
		Assert.False(press((141f, 50f), null));
		Assert.False(press((100f, 50f), (100f, 80f), null));
		ButtonManager.sleepAll(true);
		Assert.False(press((100f, 50f), null));
		ButtonManager.sleepAll(false);
		Assert.True(press((100f, 50f), (62f, 32f), null));

		MenuButtonObj again = new MenuButtonObj();
		again.regist("試し");
		Assert.Same(again, ButtonManager.m_buttonList.Find(x => x.checkKey("試し")));
		Assert.DoesNotContain(button, ButtonManager.m_buttonList);
	}

	class Slide : FadeMoveObj
	{
		public string done = "";
		public override void fadeInFinishExec() { done += "in "; }
		public override void fadeOutFinishExec() { done += "out "; }
	}

	// fadeIn は画面の外 (右に 1136) から 10 フレームで元の位置へ、fadeOut は外へ。左向きは負、FADE は透明度
	[Fact]
	public void aFadeMoveObjSlidesInAndOutInTenFrames()
	{
		Slide s = new Slide();
		s.fadeIn();
		Assert.Equal(1136f, s.m_trans.x);
		List<float> xs = new List<float>();
		for (int i = 0; i < 10; i++) { Assert.True(s.isFadeMoveActive()); s.fadeMoveExec(); xs.Add(s.m_trans.x); }
		// The step from the first frame is larger than the step from the ninth to the tenth, so
		// the slide slows as it nears 0.
		Assert.True(xs[0] < 1136f && xs[0] - xs[1] > xs[8] - xs[9] && xs[8] > 0f);
		Assert.Equal((0f, "in ", false), (s.m_trans.x, s.done, s.isFadeMoveActive()));

		s.setTypeMovePhase((int)FadeMoveObj.TYPE.MOVE_PHASE.LEFT);
		s.fadeOut();
		for (int i = 0; i < 12; i++) s.fadeMoveExec();
		Assert.Equal((-1136f, "in out "), (s.m_trans.x, s.done));

		s.setTypeMovePhase((int)FadeMoveObj.TYPE.MOVE_PHASE.FADE);
		s.fadeIn();
		Assert.Equal(0f, s.m_color.a);
		for (int i = 0; i < 10; i++) s.fadeMoveExec();
		Assert.Equal(1f, s.m_color.a);
	}
}
