/*
 * Checks what happens when the rider rides backward into the park's wall, and when it lands badly.
 * A fast hit bails: the rider and board are swapped for loose pieces, and after a fixed number of
 * frames the rider respawns upright at the same heading. A roof over the bail point makes the
 * respawn run a spawn check and move, a slower hit bounces back, and landing sideways after a
 * quarter turn bails. Bails are counted from captured output, and loose pieces from active objects
 * with a rigidbody.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BailTests : ParkTest
{
	/// <summary>
	/// Splitting on the marker gives one more piece than there are matches, so "x sound bail y"
	/// yields 2 pieces, which counts as 1 bail.
	/// </summary>
	int Bails() { return output.ToString().Split("sound bail").Length - 1; }
	static int Pieces() { return Engine.objects.Count(g => g.activeInHierarchy && g.rigidbody != null); }

	[Fact]
	public void AFastHitOnTheWallBailsAndRespawns()
	{
		Game.Run("key Vertical -1");
		float before = 0;
		// The loop is capped at 500 frames, and before keeps the acceleration from the last frame
		// ahead of the bail.
		for (int i = 0; i < 500 && !move.bailing; i++)
		{
			before = move.acceleration;
			Frames(1);
		}
		Vector3 bailPosition = position;
		float heading = yaw, after = move.acceleration;
		// The hit must cut speed to under a tenth without stopping it: if before is -1, after must
		// lie in (-0.1, 0.1) and not be 0.
		Assert.True(Math.Abs(after) < 0.1f * Math.Abs(before) && after != 0);
		Assert.True(!move.enabled && move.combo == 0 && move.trickList.text == "");
		Assert.True(GameObject.Find("Dude") == null && GameObject.Find("Board") == null);
		Vector3 piece = GameObject.Find("BailDude(Clone)").transform.position;
		Game.Run("send Player Bail");
		Assert.True(Bails() == 1 && Pieces() == 2);
		// After 73 frames the loose rider has fallen more than 5 units and the bail is still
		// running; one frame later the respawn must have happened.
		Frames(73);
		Assert.True(GameObject.Find("BailDude(Clone)").transform.position.y < piece.y - 5 && move.bailing);
		Frames(1);
		Assert.True(Pieces() == 0 && move.enabled && !move.bailing && move.acceleration == after);
		Assert.True(GameObject.Find("Dude") != null && GameObject.Find("Board") != null);
		Assert.True(Vector3.Angle(player.transform.up, Vector3.up) < 0.01f && Math.Abs(yaw - heading) < 0.01f);
		// The respawn either ran a spawn check or put the rider back where it bailed.
		Assert.True(output.ToString().Contains("checking spawn") || position == bailPosition);
	}

	[Fact]
	public void ARoofOverTheBailMovesTheRespawn()
	{
		GameObject roof = new GameObject("Roof");
		// The roof is a 40 by 1 by 2 box 4.5 up at z = -29, covering the point where the backward
		// ride hits the wall.
		roof.transform.position = new Vector3(0, 4.5f, -29);
		roof.AddComponent<BoxCollider>().size = new Vector3(40, 1, 2);
		Game.Run("key Vertical -1");
		while (!move.bailing) Frames(1);
		Vector3 bailPosition = position;
		Game.Run("wait 1.5");
		Assert.True(output.ToString().Contains("checking spawn") && position != bailPosition);
	}

	[Fact]
	public void ASlowHitOnTheWallBounces()
	{
		Game.Run("key Vertical -0.5");
		float before = 0;
		while (move.acceleration <= 0)
		{
			before = move.acceleration;
			Frames(1);
		}
		// A bounce flips the sign and keeps 70%: a before of -0.5 gives 0.35, the ratio is -0.7,
		// and adding 0.7 gives 0.
		Assert.True(position.z < -29 && Math.Abs(move.acceleration / before + 0.7f) < 0.01f && !move.bailing && Bails() == 0);
	}

	[Fact]
	public void LandingSidewaysAtSpeedBails()
	{
		Game.Run("key Vertical -1");
		Game.Run("wait 1");
		Jump(0.2f);
		Game.Run("key Horizontal 1");
		while (yaw < 90) Frames(1);
		Game.Run("key Horizontal 0");
		while (!controller.isGrounded) Frames(1);
		// Checks one frame after touching down, so the landing has been judged.
		Frames(1);
		Assert.True(move.bailing && Bails() == 1);
	}
}
