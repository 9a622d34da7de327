/*
 * Builds a scene of named objects for mainController and playerController, then runs Engine.Frame
 * in real time until theEnd becomes active. BuildScene uses reflection to give every public
 * GameObject field of mainController a new object named after that field. Names in Animated also
 * get an Animator, and names in Hidden start inactive. Main reads trimmed lines from standard
 * input on a background thread into a queue, and the frame loop presses at most one queued line
 * per frame.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scene in code, runs the frames in real time and reads the
/// buttons from standard input.
/// </summary>
public static class Program
{
	/// <summary>
	/// Field names whose objects get an Animator component; a name only takes effect if it matches
	/// a mainController field exactly.
	/// </summary>
	static readonly string[] Animated = { "myCam", "logo", "boy", "skippingStone", "constellationOne", "constellationTwo", "constellationThree", "sirius" };
	/// <summary>
	/// Field names whose objects start inactive; every other GameObject field starts active.
	/// </summary>
	static readonly string[] Hidden = {
		"comboImageOne", "comboImageTwo", "comboImageThree", "OneOne", "OneTwo", "OneThree", "OneFour",
		"TwoOne", "TwoTwo", "TwoThree", "TwoFour", "ThreeOne", "ThreeTwo", "ThreeThree", "ThreeFour",
		"linesOne", "linesTwo", "linesThree", "introLine", "firstLine", "secondLine", "thirdLine", "fourthLine",
		"fifthLine", "boyDogScene", "theEnd" };

	/// <summary>
	/// Builds the scene in a new empty scene and hands back its mainController.
	/// </summary>
	public static mainController BuildScene(bool testing)
	{
		// Must come first: it empties the object list, coroutines and input and sets the frame to
		// zero, so objects made below join a fresh scene and their SetActive calls print nothing.
		Engine.NewScene();
		var main = new GameObject("mainController").AddComponent<mainController>();
		main.gameObject.AddComponent<AudioSource>();
		main.testing = testing;
		foreach (var field in typeof(mainController).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			var fieldObject = new GameObject(field.Name);
			if (Animated.Contains(field.Name))
				fieldObject.AddComponent<Animator>();
			fieldObject.SetActive(!Hidden.Contains(field.Name));
			field.SetValue(main, fieldObject);
		}
		// Runs after the loop, so it relies on mainController declaring a GameObject field named
		// endSong.
		main.endSong.AddComponent<AudioSource>();

		var player = new GameObject("player").AddComponent<playerController>();
		player.instantiatePoint = Place("instantiatePoint", 0, 0, 0);
		player.pointOne = Place("pointOne", 0, 0, 5);
		player.pointTwo = Place("pointTwo", 5, 0, 10);
		player.pointThree = Place("pointThree", 10, 0, 5);
		player.stone = Place("stone", 0, 0, 0);
		new GameObject("sky").AddComponent<rotation>();
		return main;
	}

	static GameObject Place(string name, float x, float y, float z)
	{
		var placed = new GameObject(name);
		placed.transform.position = new Vector3(x, y, z);
		return placed;
	}

	public static void Main(string[] args)
	{
		// Only the exact argument "testing" turns the testing flag on.
		var main = BuildScene(args.Contains("testing"));
		var lines = new ConcurrentQueue<string>();
		new Thread(() =>
		{
			// Ends when input closes; being a background thread, it does not keep the process
			// alive once the loop finishes.
			for (string line; (line = Console.ReadLine()) != null;)
				lines.Enqueue(line.Trim());
		}) { IsBackground = true }.Start();
		var clock = Stopwatch.StartNew();
		for (long frame = 1; !main.theEnd.activeSelf; frame++)
		{
			// One line per frame, so lines typed together are pressed on successive frames.
			if (lines.TryDequeue(out var line))
				Input.Press(line);
			Engine.Frame();
			// Target time is frame × FrameTime in ms, e.g. frame 50 targets 1000 ms, so at 980 ms
			// elapsed it sleeps 20; when behind, frames run back to back until caught up.
			var wait = frame * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds;
			if (wait > 0)
				Thread.Sleep((int)wait);
		}
	}
}
