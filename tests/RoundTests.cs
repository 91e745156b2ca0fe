/*
 * Checks the round run by the Manager GameManager: the timer and its end, and the stats screen.
 * Upgrade messages must add to PlayerPrefs and hide the stats. Again must reload the park with a
 * fresh player carrying the upgrades and the same ColorHolder.
 */
using UnityEngine;
using Xunit;

public class RoundTests : ParkTest
{
	[Fact]
	public void TheTimerEndsTheRoundOnce()
	{
		// The round starts at 120, so 60 remain after 60 seconds, and the stats appear by 119.2.
		Assert.Contains("Timer \"60\"", Game.Run("wait 60"));
		Assert.Null(GameObject.Find("Stats"));
		Game.Run("wait 59.2");
		Assert.True(GameObject.Find("Stats") != null && GameObject.Find("Again") != null);
		Game.Run("send Manager UpgradeJump");
		Game.Run("wait 2");
		// Once hidden by an upgrade, the stats stay hidden and the timer stops at 0, so the round
		// ends only once.
		Assert.True(GameObject.Find("Stats") == null && GameObject.Find("Again") != null);
		Assert.Equal(0, Get<GameManager>("Manager").timer);
		Assert.Equal(0, float.Parse(Get<UILabel>("Timer").text));
	}

	[Fact]
	public void UpgradesAddToThePrefsAndHideTheStats()
	{
		GameObject stats = Get<GameManager>("Manager").statsScreen;
		foreach (string upgrade in new[] { "UpgradeSpeed", "UpgradeSpeed", "UpgradeJump", "UpgradeSpin" })
		{
			stats.SetActive(true);
			Game.Run("send Manager " + upgrade);
			Assert.False(stats.activeSelf);
		}
		// Two speed upgrades of 0.007 each sum to 0.014.
		Assert.Equal(0.014f, PlayerPrefs.GetFloat("speed"), 5);
		Assert.Equal(0.01f, PlayerPrefs.GetFloat("jump"), 5);
		Assert.Equal(25, PlayerPrefs.GetFloat("spin"));
	}

	[Fact]
	public void AgainStartsAFreshRoundWithTheUpgrades()
	{
		ColorHolder holder = Get<ColorHolder>("ColorHolder");
		holder.topColor = Color.green;
		Game.Run("key Vertical -1");
		Game.Run("wait 1");
		foreach (string upgrade in new[] { "UpgradeSpeed", "UpgradeJump", "UpgradeSpin" }) Game.Run("send Manager " + upgrade);
		Game.Run("key Vertical 0");
		string screen = Game.Run("send Manager Again");
		PlayerMove fresh = Get<PlayerMove>("Player");
		Assert.True(Application.loadedLevel == 1 && fresh != move && fresh.score == 0);
		Assert.Equal(holder, Get<ColorHolder>("ColorHolder"));
		Assert.Single(Engine.objects, g => g.GetComponent<ColorHolder>() != null);
		Assert.Contains("Timer \"120\"", screen);
		Assert.Contains("Torso " + Color.green, screen);
		// The fresh player's values are the old ones plus one upgrade each.
		Assert.Equal(move.groundAccel + 0.007f, fresh.groundAccel, 5);
		Assert.Equal(move.maxJump + 0.01f, fresh.maxJump, 5);
		Assert.Equal(move.airTurnSpeed + 25, fresh.airTurnSpeed);
	}
}
