/*
 * Checks helper behaviour around the menus and missions: the remote config scene with its privacy
 * notice and download errors, leaderboard rows, the typewriter briefing label, font tweening, and
 * the menu, in-game and camera blurs. Each test drives frames through Engine.Frame or Run and
 * reads results from component fields, PlayerPrefs and the Log list. Config is the shared entry
 * point for the config scene tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HelperTests : GameTest
{
	/// <summary>
	/// Loads the config scene, applies an optional URL prefix and check interval, and runs one
	/// frame, which must already have stored LastDownloadConfig. It then waits for the download to
	/// settle.
	/// </summary>
	static RemoteConfig Config(string prefix = null, float hours = 24)
	{
		SceneManager.LoadScene("config");
		var rc = Find<RemoteConfig>("RemoteConfig");
		if (prefix != null) rc.ConfigUrlPrefix = prefix;
		// An interval of 0 hours makes a rerun fetch again, as PrivacyNotice shows by counting two
		// Updated events.
		rc.CheckHoursInterval = hours;
		Engine.Frame();
		Assert.True(PlayerPrefs.HasKey("LastDownloadConfig"));
		// Waits in wall-clock time, 10 ms per round for up to 400 rounds (about 4 s), while the
		// scene is still config and the logo still shows. The loop ends quietly on timeout, so a
		// failed wait only shows in later asserts.
		for (int i = 0; i < 400 && Application.loadedLevelName == "config" && rc.goLogo.activeSelf; i++) { Thread.Sleep(10); Engine.Frame(); }
		return rc;
	}

	[Fact]
	public void PrivacyNotice()
	{
		var rc = Config();
		Assert.Contains(Log, l => l.EndsWith("/cfg_google.txt"));
		Assert.Contains("DesignEvent REMOTECONFIG:Updated", Log);
		Assert.Equal(new[] { "Privacy", "Read the policy", "Accept" }, new[] { rc.titleLabel, rc.linkLabel, rc.acceptLabel }.Select(l => l.text));
		Assert.StartsWith("We keep", rc.goPrivacyText.GetComponent<UILabel>().text);
		Assert.False(rc.goLogo.activeSelf);
		// Escape on the notice is expected to quit the application rather than dismiss it.
		Click(Find<UIButton>("Link"));
		Assert.Contains("OpenURL https://studio.example/privacy", Log);
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.Contains("Application.Quit", Log);
		// Accepting moves on to intro and stores privacy version 2.
		Click(Find<UIButton>("Accept"));
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.Equal("2", PlayerPrefs.GetString("PRIVACY_VER"));
		// A second run with a 0-hour interval downloads again, but with version 2 already accepted
		// it goes straight to intro.
		Config(null, 0);
		Assert.Equal(2, Log.Count(l => l == "DesignEvent REMOTECONFIG:Updated"));
		Assert.Equal("intro", Application.loadedLevelName);
	}

	[Fact]
	public void PrivacyLanguage()
	{
		// Presets a recent download time, so the assert on RC start expects no fetch. It also
		// presets a pending remote version 3 over the accepted 2, plus a title per language.
		foreach (string kv in new[] { "Language=italian", "PRIVACY_SHOW=YES", "PRIVACY_REMOTE_VER=3", "PRIVACY_VER=2", "PRIVACY_TITLE_IT=IT", "PRIVACY_TITLE_EN=EN", "LastDownloadConfig=" + DateTime.Now.Ticks })
			PlayerPrefs.SetString(kv.Split('=')[0], kv.Split('=')[1]);
		Assert.Equal("IT", Config().titleLabel.text);
		Assert.DoesNotContain(Log, l => l.StartsWith("RC start"));
		Click(Find<UIButton>("Accept"));
		Assert.Equal("3", PlayerPrefs.GetString("PRIVACY_VER"));
		// An unknown language falls back to the English title.
		PlayerPrefs.SetString("Language", "klingon");
		PlayerPrefs.SetString("PRIVACY_REMOTE_VER", "4");
		Assert.Equal("EN", Config().titleLabel.text);
		// Localization.language is static, so it is set back to english for the tests that follow.
		Localization.language = "english";
	}

	[Fact]
	public void ConfigErrors()
	{
		// A temp folder holding an empty cfg_google.txt, so a file URL to it yields nothing.
		string dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(dir, "cfg_google.txt"), "");
		// Port 0 lets the system pick a free port. The listener never accepts or answers, so the
		// request can only time out.
		var tcp = new TcpListener(IPAddress.Loopback, 0);
		tcp.Start();
		try
		{
			foreach (var (url, ev) in new[] { ("file:///missing", "DownloadError"), (new Uri(dir).AbsoluteUri, "Empty"), ("http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port, "Timeout") })
			{
				// Each case starts from empty prefs, and every error must still lead on to intro.
				PlayerPrefs.DeleteAll();
				Config(url, 0);
				Assert.Contains("DesignEvent REMOTECONFIG:" + ev, Log);
				Assert.Equal("intro", Application.loadedLevelName);
			}
		}
		finally { tcp.Stop(); }
	}

	[Fact]
	public void RankRows()
	{
		Social.ReportScore(12345, "nm_per_minute", ok => { });
		SceneManager.LoadScene("menu");
		Run(1);
		var r = Find<RankItem>("Rank0");
		var l = r.LblRankText.label;
		// 12345 is shown as 12.345 followed by the local user's name.
		Assert.Equal("12.345 nm/min. - " + Environment.UserName, l.text);
		// With the cached users cleared, the row falls back to the user id, which the Social stub
		// gives as local.
		SocialStartup.users.Clear();
		r.InitRankItem();
		Run(1);
		Assert.EndsWith(" - local", l.text);
		// A rank past the loaded scores and a missing leaderboard both leave the label empty.
		r.RankIndex = 99;
		r.InitRankItem();
		Assert.Equal("", l.text);
		r.RankIndex = 0;
		SocialStartup.leaderboard = null;
		r.InitRankItem();
		Assert.Equal("", l.text);
	}

	[Fact]
	public void BriefingWriter()
	{
		// With timeScale 0 the asserts still expect the text to grow frame by frame.
		Time.timeScale = 0;
		EnterLevel("0301");
		var w = ((MenuViewStart)ActiveView).briefingText;
		var seen = new List<string> { w.label.text };
		for (int i = 0; i < 200; i++) { Engine.Frame(); seen.Add(w.label.text); }
		string full = seen.Last();
		Assert.StartsWith("[b]", full);
		// Every snapshot must be a prefix of the final text with as many [ as ], so a markup tag
		// is never shown half written.
		Assert.All(seen, s => { Assert.StartsWith(s, full); Assert.Equal(s.Count(c => c == '['), s.Count(c => c == ']')); });
		// The full text first appears at about 1.25 frames per character; for a 40-character text
		// that is frame index 48 to 51.
		Assert.InRange(seen.IndexOf(full), full.Length * 1.25 - 2, full.Length * 1.25 + 1);
		// With false the text is set at once, and an empty text clears the label even with true.
		w.setText("Hi", false);
		Assert.Equal("Hi", w.label.text);
		w.setText("", true);
		Assert.Equal("", w.label.text);
		// A new key is read when the object is enabled again and is shown after one frame.
		w.LocalizationKey = "step_waypoint";
		w.gameObject.SetActive(false);
		w.gameObject.SetActive(true);
		Run(1);
		Assert.Equal("Fly to the waypoint.", w.label.text);
	}

	[Fact]
	public void FontTween()
	{
		var t = Scenes.Add<UILabel>(null, "L").gameObject.AddComponent<TweenFont>();
		var a = t.FontStart = new Font();
		var b = t.FontEnd = new Font();
		t.duration = 5;
		var l = t.GetComponent<UILabel>();
		// The start font holds for two frames and the end font is in place after the third.
		// ResetToBeginning restores the start font at once.
		Engine.Frame();
		Engine.Frame();
		Assert.Same(a, l.trueTypeFont);
		Engine.Frame();
		Assert.Same(b, l.trueTypeFont);
		t.ResetToBeginning();
		Assert.Same(a, l.trueTypeFont);
	}

	[Fact]
	public void MenuBlur()
	{
		Find<Camera>("MenuCamera").backgroundColor = Color.white;
		var blur = Find<ScreenBlurBase>("Blur");
		// Counts the OnClick messages the blur sends to its end target.
		int n = 0;
		blur.AtEndTargetObject = Scenes.Button(null, "B", () => n++).gameObject;
		blur.AtEndTargetMessage = "OnClick";
		var loading = Find<Loading>("Loading");
		loading.gameObject.SetActive(true);
		// Ten frames are not enough; the message is expected on the eleventh.
		for (int i = 0; i < 10; i++) Engine.Frame();
		Assert.Equal(0, n);
		Engine.Frame();
		Assert.Equal(1, n);
		// The capture is 80 by 44, and with the white camera background pixel 100 has full red.
		var tex = (Texture2D)blur.GetBlurredTexture();
		Assert.Equal((80, 44), (tex.width, tex.height));
		Assert.Equal(1f, tex.GetPixels()[100].r);
		// The same texture must become the start view's background once a level is entered.
		Master.SelectedPlayBox = PlayBox.PlayBoxes[0];
		loading.StartLoading();
		EnterLevel("0301");
		Assert.Same(tex, ((MenuViewStart)ActiveView).Background.mainTexture);
	}

	[Fact]
	public void InGameBlur()
	{
		// Without a loading texture the start view uses a background tinted black at 0.4 alpha,
		// and after one frame that background's texture becomes Master.LoadingTexture.
		Master.LoadingTexture = null;
		EnterLevel("0301");
		var bg = ((MenuViewStart)ActiveView).Background;
		Assert.Equal(new Color(0, 0, 0, 0.4f), bg.color);
		Assert.Null(Master.LoadingTexture);
		Engine.Frame();
		Assert.Same(bg.mainTexture, Master.LoadingTexture);
	}

	[Fact]
	public void ImageBlur()
	{
		EnterLevel("0301");
		var b = Find<UIBlur>("MainCamera");
		// material is a non-public property of UIBlur's base class, so it is read through
		// reflection.
		var m = (Material)b.GetType().BaseType.GetProperty("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);
		int temps = RenderTexture.temporaryCount;
		b.StartEffect();
		Engine.Frame();
		var src = m.GetTexture("_OrigTex");
		Assert.Equal(0.6f, m.GetFloat("_DarkenFactor"));
		// After a frame of the effect, the count of temporary render textures must be back where
		// it was.
		Assert.Equal(temps, RenderTexture.temporaryCount);
		Engine.Frame();
		// While the effect runs, _OrigTex changes every frame; after StopEffect it stays as it
		// was.
		Assert.NotSame(src, src = m.GetTexture("_OrigTex"));
		b.StopEffect();
		Engine.Frame();
		Assert.Same(src, m.GetTexture("_OrigTex"));
	}
}
