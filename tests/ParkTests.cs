/*
 * Starts each test in the park by sending Play, and caches the Player with its PlayerMove and
 * CharacterController. The position and yaw properties read the player's transform. Jump runs key
 * commands and frames until the rider leaves the ground. The tests then drive keys and waits and
 * check pushing, steering, following the ramp, and the camera. They also check backward scoring,
 * reset after a fall, jump charge and landing, and air turns being named and scored as tricks,
 * with combo count and combo expiry.
 */
using UnityEngine;
using Xunit;

/// <summary>Starts in the park, through level 0's Play button.</summary>
public abstract class ParkTest : PlayTest
{
	protected GameObject player;
	protected PlayerMove move;
	protected CharacterController controller;

	protected ParkTest()
	{
		Game.Run("send ColorHolder Play");
		player = GameObject.Find("Player");
		move = player.GetComponent<PlayerMove>();
		controller = player.GetComponent<CharacterController>();
	}

	protected Vector3 position { get { return player.transform.position; } }
	/// <summary>
	/// Euler y lies in 0 to 360, so turning right grows it from 0, and loops such as yaw &lt; 170
	/// end; a left turn would wrap near 360 instead.
	/// </summary>
	protected float yaw { get { return player.transform.rotation.eulerAngles.y; } }

	/// <summary>Charges a jump, lets go of the keys and runs frames until the rider is in the air.</summary>
	protected void Jump(float charge)
	{
		Game.Run("key Jump 1");
		Game.Run("wait " + charge);
		// Vertical is released before Jump, so the rider takes off without pushing.
		Game.Run("key Vertical 0");
		Game.Run("key Jump 0");
		while (controller.isGrounded) Frames(1);
	}
}

public class ParkTests : ParkTest
{
	[Fact]
	public void PushMovesAlongTheHeading()
	{
		Game.Run("key Vertical 1");
		string screen = Game.Run("wait 1");
		Assert.True(move.acceleration > 0.2f && position.z > 5 && position.x == 0);
		// The status line prints position and speed to one decimal, formatted the same way here.
		Assert.Contains(string.Format("Player {0} speed {1:F1} grounded", position, controller.velocity.magnitude), screen);
	}

	[Fact]
	public void SteeringNeedsSpeed()
	{
		Game.Run("wait 0.1");
		Game.Run("key Horizontal 1");
		Game.Run("wait 0.5");
		// Steering input alone at rest leaves yaw exactly 0; only once pushing does yaw pass 10
		// degrees.
		Assert.Equal(0, yaw);
		Game.Run("key Vertical 1");
		Game.Run("wait 0.5");
		Assert.True(yaw > 10 && position.x > 0);
	}

	[Fact]
	public void TheBoardFollowsTheRamp()
	{
		Game.Run("key Vertical 1");
		Game.Run("wait 2");
		Assert.True(controller.isGrounded && position.y > 1);
		// Going up the ramp, the board's up vector must stay within 3 degrees of the ramp's.
		Assert.True(Vector3.Angle(player.transform.up, GameObject.Find("Ramp").transform.up) < 3);
	}

	[Fact]
	public void TheCameraClosesAndTurnsOnlyOnTheGround()
	{
		Transform camera = GameObject.Find("Camera").transform;
		float distance = (camera.position - position).magnitude;
		Game.Run("wait 1");
		// After one second the camera has closed to under half its starting distance.
		Assert.True((camera.position - position).magnitude < distance / 2);
		Game.Run("key Horizontal 1");
		Game.Run("key Vertical 1");
		Game.Run("wait 0.5");
		Jump(0.36f);
		Assert.True(camera.rotation.eulerAngles.y > 5);
		Quaternion before = camera.rotation;
		Frames(10);
		// In the air the camera holds its rotation within 0.01 degrees over 10 frames, while the
		// rider differs from it by more than 30.
		Assert.True(Quaternion.Angle(before, camera.rotation) < 0.01f && Quaternion.Angle(before, player.transform.rotation) > 30);
	}

	[Fact]
	public void RidingBackwardsScores()
	{
		Game.Run("key Vertical -1");
		string screen = Game.Run("wait 1");
		Assert.True(move.score > 1 && position.z < -3);
		// The score is shown with no decimals, followed by a fixed suffix.
		Assert.Contains("Score \"" + move.score.ToString("F0") + " /  CANT SEE S***\"", screen);
	}

	[Fact]
	public void FallingOffTheEdgeResets()
	{
		Game.Run("key Vertical 1");
		while (position.y > -9) Frames(1);
		while (position.y < -9) Frames(1);
		// The rider first drops below -9, then must come back within 1 unit of resetPosition.
		Assert.True((position - move.resetPosition).magnitude < 1);
	}

	[Fact]
	public void JumpChargesLiftsAndLands()
	{
		Game.Run("key Vertical 1");
		Game.Run("wait 0.5");
		Game.Run("key Jump 1");
		Game.Run("wait 0.2");
		// Charging the jump squashes the torso below 0.8 on y.
		Assert.True(move.torso.localScale.y < 0.8f);
		Game.Run("key Vertical 0");
		Game.Run("key Jump 0");
		Game.Run("wait 0.1");
		Assert.True(position.y > 0.5f && !controller.isGrounded);
		Assert.Contains("sound jump", output.ToString());
		Game.Run("wait 1");
		Assert.True(controller.isGrounded);
		Assert.Contains("sound land", output.ToString());
	}

	[Fact]
	public void LandingOnTheSlopeIsSmooth()
	{
		Game.Run("key Vertical 1");
		while (position.z < 24) Frames(1);
		// A short jump near z = 24 lands on the slope.
		Jump(0.16f);
		Game.Run("wait 1");
		Assert.Contains("SMOOTH LANDING", move.trickList.text);
	}

	[Theory]
	[InlineData(-1, "BACKHAND 180")]
	[InlineData(1, "RIGHT SWITCH")]
	public void AHalfTurnInTheAirIsATrick(int turn, string trick)
	{
		Game.Run("key Vertical 1");
		Game.Run("wait 0.5");
		Jump(0.36f);
		Game.Run("key Horizontal " + turn);
		Game.Run("wait 0.3");
		Game.Run("key Horizontal 0");
		while (!controller.isGrounded) Frames(1);
		string screen = Game.Run("wait 0.04");
		// The turn is expected to add two entries after the landing, giving COMBO 2; a negative
		// acceleration means the rider now travels backward.
		Assert.Contains("Tricks \" /  FORWARD IS TOO MAINSTREAM /  " + trick + "\"", screen);
		Assert.Contains("Combo \"COMBO 2\"", screen);
		Assert.True(move.score >= 100 && move.acceleration < 0);
	}

	[Fact]
	public void TheWallDoesNotHideTrickBlocks()
	{
		// Turn round and jump up against the Wall, so the first rays toward Front and FrontLeft cross it.
		Game.Run("key Vertical 1");
		Game.Run("key Horizontal 1");
		while (yaw < 170) Frames(1);
		Game.Run("key Horizontal 0");
		Game.Run("key Vertical 0.2");
		while (position.z > -27.5f) Frames(1);
		Game.Run("key Jump 1");
		while (position.z > -29.3f) Frames(1);
		// Jump was held from the approach, so a zero charge just releases it.
		Jump(0);
		Game.Run("key Horizontal -1");
		Game.Run("wait 0.3");
		while (!controller.isGrounded) Frames(1);
		Frames(1);
		Assert.Contains("BACKHAND 180", move.trickList.text);
	}

	[Fact]
	public void CheckTricksNamesAndScoresSpins()
	{
		string[] left = { "Front", "FrontLeft", "Left", "BackLeft", "Back", "BackRight", "Right", "FrontRight" };
		string[] back = { "Front", "TopFront", "Top", "TopBack", "Back", "DownBack", "Down", "FrontDown" };
		foreach (string[] spin in new[] { left, new[] { "Front", "FrontRight", "Right", "BackRight", "Back", "BackLeft", "Left", "FrontLeft" },
			back, new[] { "Front", "FrontDown", "Down", "DownBack", "Back", "TopBack", "Top", "TopFront" } })
		{
			// Each spin is eight block names in order, and each is scored on the frame after it is
			// added.
			move.trickBlocks.AddRange(spin);
			Frames(1);
		}
		Assert.Equal("\n RIGHT SWITCH\n BACKHAND 180\n LEFTSIDE AGDG\n [sup]STALE[/sup]RIGHT SWITCH\n [sup]STALE[/sup] BACKHAND 180"
			+ "\n RIGHT LUDUM DARE\n NECK SNAPPER\n BALLS OF STEEL", move.trickList.text);
		// Six scores sum to 6800; the two stale repeats add nothing.
		Assert.Equal(500 + 150 + 150 + 600 + 2400 + 3000, move.score);
		Frames(1);
		// The combo label updates on the next frame, green at six.
		Assert.Equal("COMBO 6", move.comboLabel.text);
		Assert.Equal(Color.green, move.comboLabel.color);
		// After 5.1 idle seconds the combo, trick list and label all clear.
		Game.Run("wait 5.1");
		Assert.True(move.combo == 0 && move.trickList.text == "" && move.comboLabel.text == "");
	}
}
