/*
 * Gives each test a fresh game at level 0 with console output captured, and steps the engine frame
 * by frame. Parallel runs are turned off because every test redirects the shared Console and
 * restarts the same game. Clicking colour swatches must set the ColorHolder and tint the matching
 * body parts. A button with an unknown part must change no colour. Play must load level 1 and
 * carry over the chosen colours, with only one ColorHolder. Two helpers are checked too:
 * pg_Util.ColorWithString, and Contains on a Transform array.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh game at level 0; output holds what printed (sounds, warnings).</summary>
public abstract class PlayTest
{
	protected StringWriter output = new StringWriter();

	protected PlayTest()
	{
		// Redirecting on every construction means output holds only what this test's game printed.
		Console.SetOut(output);
		Game.Begin();
	}

	protected static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
	protected static Color Tint(string name) { return GameObject.Find(name).renderer.material.color; }

	/// <summary>
	/// Each count advances the whole engine by exactly one Engine.Step.
	/// </summary>
	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Step();
	}
}

public class ColorTests : PlayTest
{
	[Fact]
	public void SwatchesColourTheirParts()
	{
		foreach (string swatch in new[] { "SkinDark", "TopRed", "BottomBlack", "BoardYellow" })
			Game.Run("send " + swatch + " OnClick");
		// Skin and bottom are read back from the swatch sprites, but the top is expected to be
		// exactly Color.red.
		Color skin = Get<UISprite>("SkinDark").color, top = Color.red, bottom = Get<UISprite>("BottomBlack").color;
		Assert.Equal(top, Get<ColorHolder>("ColorHolder").topColor);
		Assert.Equal(skin, Tint("Head"));
		foreach (string part in new[] { "Torso", "Arm1", "Arm2" }) Assert.Equal(top, Tint(part));
		foreach (string part in new[] { "Leg1", "Leg2" }) Assert.Equal(bottom, Tint(part));
		Assert.Equal(Color.yellow, Tint("Board"));
	}

	[Fact]
	public void AnUnknownPartChangesNothing()
	{
		ColorHolder holder = Get<ColorHolder>("ColorHolder");
		Color[] before = { holder.skinColor, holder.topColor, holder.bottomColor, holder.boardColor };
		// Renaming the button's part makes the click fall outside all four colour fields, so all
		// four must stay as they were.
		Get<ColorButton>("TopRed").part = "hat";
		Game.Run("send TopRed OnClick");
		Assert.Equal(before, new[] { holder.skinColor, holder.topColor, holder.bottomColor, holder.boardColor });
	}

	[Fact]
	public void PlayCarriesTheColoursToThePark()
	{
		Game.Run("send TopGreen OnClick");
		Game.Run("send BoardMagenta OnClick");
		// Play returns the printed screen, which must already list Arm2 in green. The park must
		// also hold exactly one ColorHolder, not a duplicate.
		string screen = Game.Run("send ColorHolder Play");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Single(Engine.objects, g => g.GetComponent<ColorHolder>() != null);
		Assert.NotNull(GameObject.Find("Player"));
		Assert.Contains("Arm2 " + Color.green, screen);
		Assert.Equal(Color.green, Tint("Torso"));
		Assert.Equal(Color.magenta, Tint("Board"));
	}

	[Fact]
	public void ColorWithStringParsesFourNumbers()
	{
		Assert.Equal(new Color(0.2f, 0.5f, 1, 1), pg_Util.ColorWithString("RGBA(0.2, 0.5, 1, 1)"));
		// A string with only two numbers falls back to magenta rather than a partly parsed colour.
		Assert.Equal(Color.magenta, pg_Util.ColorWithString("RGB(0.2, 0.5)"));
	}

	[Fact]
	public void ContainsFindsATransform()
	{
		Transform head = GameObject.Find("Head").transform, torso = GameObject.Find("Torso").transform;
		// Covers a match, a miss and an empty array.
		Assert.True(new[] { torso, head }.Contains(head));
		Assert.False(new[] { torso }.Contains(head));
		Assert.False(new Transform[0].Contains(head));
	}
}
