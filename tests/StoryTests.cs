/*
 * Drives the story scene frame by frame through Engine.Frame and checks printed lines, object
 * visibility and transform positions. Console output goes to one StringWriter per test, and Run
 * returns only the text added during its own frames. Press queues a button and runs exactly one
 * frame, the frame in which Input reports it down. Tests run serially because the engine's
 * objects, clock and input are static and each Build resets them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StoryTests
{
	readonly StringWriter output = new();

	/// <summary>
	/// Output is redirected before the scene is built, so every later frame of this test writes to
	/// this writer.
	/// </summary>
	mainController Build(bool testing)
	{
		Console.SetOut(output);
		return Program.BuildScene(testing);
	}

	/// <summary>
	/// Runs the frames of the given game time and hands back what they printed.
	/// </summary>
	string Run(double seconds)
	{
		// Offset of the text printed so far, so the result leaves out earlier calls' output.
		var start = output.ToString().Length;
		// Frame count is seconds over FrameTime, rounded: 5.7 s gives 285 frames, and rounding
		// keeps float error from dropping one.
		for (var frame = 0; frame < Math.Round(seconds / Engine.FrameTime); frame++)
			Engine.Frame();
		return output.ToString().Substring(start);
	}

	string Press(string name)
	{
		Input.Press(name);
		// The press becomes down in this frame's Input.NextFrame and is gone the frame after.
		return Run(Engine.FrameTime);
	}

	string Round(string buttons)
	{
		var printed = "";
		// Buttons are separated by single spaces, each pressed on its own frame.
		foreach (var button in buttons.Split(' '))
			printed += Press(button);
		return printed;
	}

	static void AssertInOrder(string printed, params string[] lines)
	{
		var at = 0;
		foreach (var line in lines)
		{
			// Each search starts where the previous line matched, so the lines must appear in the
			// given order.
			at = printed.IndexOf(line, at);
			Assert.True(at >= 0, $"'{line}' missing or out of order");
		}
	}

	[Fact]
	public void StartPressOpensRoundOne()
	{
		var main = Build(false);
		Press("x");
		var printed = Press("a");
		AssertInOrder(printed, "myCam trigger GoDown", "logo trigger Fade");
		Assert.False(main.pressStart.activeSelf);
		Assert.True(main.introLine.activeSelf);
		// The later assertion that OneOne is still hidden shows that this x, pressed during the
		// intro, had no effect.
		Press("x");
		// With the press above, this is exactly 250 frames, 5 s, after the a press.
		Run(5 - Engine.FrameTime);
		Assert.False(main.introLine.activeSelf);
		// Pins comboImageOne to 5.7 s after a: hidden at 5.68 s, shown one frame later.
		Run(0.7 - Engine.FrameTime);
		Assert.False(main.comboImageOne.activeSelf);
		Run(Engine.FrameTime);
		Assert.True(main.comboImageOne.activeSelf);
		Assert.False(main.OneOne.activeSelf);
		Assert.Contains("OneOne shown", Press("x"));
	}

	[Fact]
	public void StoryPlaysThreeRoundsToTheEnd()
	{
		var main = Build(false);
		Press("a");
		Run(5.7);
		var ticks = new[] { "One", "Two", "Three", "Four" };
		// Rounds one and two share the same checks; each tuple gives the button order, the name
		// part, the line prefix and the next round's name.
		foreach (var (buttons, name, line, next) in new[] { ("x y b a", "One", "first", "Two"), ("a b x y", "Two", "second", "Three") })
		{
			var steps = buttons.Split(' ');
			for (var step = 0; step < 4; step++)
			{
				var pressed = Press(steps[step]);
				Assert.Contains($"{name}{ticks[step]} shown", pressed);
				Assert.Contains("mainController sound", pressed);
			}
			// One frame short of 13.3 s: the next comboImage must stay hidden here and show on the
			// very next frame, which pins its timing.
			var printed = Run(10.3 + 3 - Engine.FrameTime);
			AssertInOrder(printed, $"skippingStone trigger Skip{name}", $"lines{name} shown", $"{line}Line shown",
				$"constellation{name} trigger Rise", "myCam trigger GoBack");
			Assert.DoesNotContain($"comboImage{next} shown", printed);
			Assert.Contains($"comboImage{next} shown", Run(Engine.FrameTime));
		}
		// Round three must end the story, not return with GoBack as the first two rounds do.
		var ending = Round("b y x a") + Run(46);
		AssertInOrder(ending, "ThreeOne shown", "ThreeTwo shown", "ThreeThree shown", "ThreeFour shown", "skippingStone trigger SkipThree",
			"linesThree shown", "thirdLine shown", "constellationThree trigger Rise", "myCam trigger LookSky", "sirius trigger ComeTogether",
			"fourthLine shown", "endSong sound", "myCam trigger BackToDog", "fifthLine shown", "theEnd shown");
		Assert.DoesNotContain("GoBack", ending);
		Assert.False(main.constellationOne.activeSelf || main.constellationTwo.activeSelf || main.constellationThree.activeSelf);
		Assert.True(main.boyDogScene.activeSelf);
		Assert.False(main.boy.activeSelf);
		Assert.True(main.theEnd.activeSelf);
	}

	[Fact]
	public void ButtonOutOfOrderIsIgnored()
	{
		var main = Build(false);
		Press("a");
		Run(5.7);
		// Presses of y, b and a before x show no object.
		Assert.DoesNotContain("shown", Press("y") + Press("b") + Press("a"));
		var printed = Round("x y b a") + Run(2.3);
		Assert.Contains("skippingStone trigger SkipOne", printed);
		Assert.True(main.OneFour.activeSelf);
	}

	[Fact]
	public void TestingSkipsToRoundThree()
	{
		var main = Build(true);
		Run(Engine.FrameTime);
		Assert.False(main.constellationOne.activeSelf);
		Press("a");
		Run(0.7);
		Assert.True(main.comboImageOne.activeSelf);
		// In testing mode the button order b y x a plays round three to the end without rounds one
		// and two.
		var printed = Round("b y x a") + Run(46);
		AssertInOrder(printed, "ThreeFour shown", "skippingStone trigger SkipThree", "myCam trigger LookSky", "theEnd shown");
		Assert.True(main.introLine.activeSelf);
	}

	[Fact]
	public void SpaceMovesTheStoneThroughThePoints()
	{
		Build(false);
		var stone = GameObject.Find("stone").transform;
		// Within one unit counts as being at a point.
		Func<string, bool> near = name => Vector3.Distance(stone.position, GameObject.Find(name).transform.position) < 1;
		void RunUntilNear(string name)
		{
			// A cap of 200 frames (4 s) per leg makes a stone that never arrives fail the test
			// rather than loop forever.
			for (var frame = 0; frame < 200 && !near(name); frame++)
				Engine.Frame();
			Assert.True(near(name), $"stone never reached {name}");
		}
		Run(1);
		Assert.True(near("instantiatePoint"));
		Press("space");
		RunUntilNear("pointOne");
		RunUntilNear("pointTwo");
		RunUntilNear("pointThree");
		// A space at pointThree puts the stone back exactly on instantiatePoint within the same
		// frame.
		Press("space");
		Assert.Equal(GameObject.Find("instantiatePoint").transform.position, stone.position);
		RunUntilNear("pointOne");
		Run(0.4);
		Assert.False(near("pointOne"));
		// A space pressed on the way from pointOne does not send the stone back to the start.
		Press("space");
		Assert.False(near("instantiatePoint"));
		RunUntilNear("pointOne");
	}

	[Fact]
	public void SkyTurnsTwentyDegreesASecond()
	{
		Build(false);
		// Fifty frames of 0.02 s must turn the sky -20 degrees about y, with x and z left at zero.
		Run(1);
		var turned = GameObject.Find("sky").transform.eulerAngles;
		Assert.Equal(-20f, turned.y, 3);
		Assert.Equal(0f, turned.x);
		Assert.Equal(0f, turned.z);
	}
}
