/*
 * Runs mission 0301 from its briefing for up to 6000 frames while PLAYING, then expects a win, the
 * Win view and a stored record of 300.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests : GameTest
{
	[Fact]
	public void MissionFromBriefingToWin()
	{
		EnterLevel("0301");
		Assert.Equal("Start", ActiveView.name);
		((MenuViewStart)ActiveView).StartLevel();
		for (int i = 0; i < 6000 && Master.GameState == eGameState.PLAYING; i++) Engine.Frame();
		Assert.Equal(eGameState.WIN, Master.GameState);
		Assert.Equal("Win", ActiveView.name);
		Assert.Equal(300f, PlayerPrefs.GetFloat("Record_0301"));
	}
}
