/*
 * Checks single components on their own: props in a started level, sound and camera helpers,
 * renderer layers, state and input handling, the type factory, menu music and the level scroll.
 * Most tests build the GameObjects they need and advance time with wait commands. They then read
 * Unity state such as positions, Animator states, AudioSource flags or object counts. The factory
 * test needs no run.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PropsTests
{
	/// <summary>
	/// Counts active Transforms whose name matches exactly; instantiated prefabs get the "(Clone)"
	/// suffix, so callers ask for "Pop(Clone)" or "Flap(Clone)".
	/// </summary>
	private static int Count(string name)
	{
		int count = 0;
		foreach (Transform transform in Object.FindObjectsOfType(typeof(Transform)))
		{
			count += transform.name == name ? 1 : 0;
		}
		return count;
	}

	[Fact]
	public void ABalloonRisesAndPopsOnceOnATap()
	{
		using (GameRun run = LevelTests.StartLevel())
		{
			GameObject balloon = GameObject.Find("Balloon");
			float y = balloon.transform.position.y;
			run.Do("wait 1");
			// Rise over one second, so speed is in units per second.
			float speed = balloon.transform.position.y - y;
			Assert.InRange(speed, 0.29f, 0.51f);
			// Taps at x 0, 0.1 above the balloon's current centre (y + speed); the invariant
			// culture keeps a dot as decimal separator in the command.
			run.Do("touch 0 " + (y + speed + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
			Assert.Equal("Pop", balloon.GetComponent<Animator>().currentState);
			Assert.Equal(1, Count("Pop(Clone)"));
			y = balloon.transform.position.y;
			run.Do("wait 0.5");
			Assert.Equal(y, balloon.transform.position.y);
			// A popped balloon holds still and is destroyed within 1.1 s of the tap; Unity's ==
			// null is true for destroyed objects.
			run.Do("wait 0.6");
			Assert.True(balloon == null);
		}
	}

	[Fact]
	public void AFlapperFiresAfterASecondAndOnTapsAtMostOnceASecond()
	{
		using (GameRun run = LevelTests.StartLevel())
		{
			// One flap is already spawned; neither an immediate tap nor two taps a second later
			// add another.
			Assert.Equal(1, Count("Flap(Clone)"));
			run.Do("touch 5 3");
			Assert.Equal(1, Count("Flap(Clone)"));
			run.Do("wait 1", "touch 5 3", "touch 5 3");
			Assert.Equal(1, Count("Flap(Clone)"));
			Assert.True(GameObject.Find("Flap(Clone)").activeSelf);
		}
	}

	[Fact]
	public void AChildColliderPassesTapsToItsParent()
	{
		using (GameRun run = LevelTests.StartLevel())
		{
			GameObject tapper = GameObject.Find("Tapper");
			GameObject child = new GameObject("Handle");
			child.transform.parent = tapper.transform;
			// The handle has its own BoxCollider2D at (-2, 0), so the tap there must reach Tapper
			// through ChildCollider and start its Jump animation.
			child.transform.position = new Vector3(-2, 0, 0);
			child.AddComponent<BoxCollider2D>();
			child.AddComponent<ChildCollider>();
			run.Do("touch -2 0", "wait 0.1");
			Assert.Equal("Jump", tapper.GetComponent<Animator>().currentState);
		}
	}

	[Fact]
	public void SoundsPlayAndTheirObjectsRemoveThemselves()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4");
			GameObject speaker = new GameObject("Speaker");
			AudioSource source = speaker.AddComponent<AudioSource>();
			PlaySoundEvent playSound = speaker.AddComponent<PlaySoundEvent>();
			// 4000 samples at 8000 Hz give a 0.5 second clip, which the later waits bracket.
			AudioClip clip = AudioClip.Create("Beep", 4000, 1, 8000, false);
			typeof(PlaySoundEvent).GetField("audioToPlay", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(playSound, clip);
			run.Do("wait 0.1");
			playSound.PlaySound();
			Assert.True(source.isPlaying);
			Assert.Same(clip, source.clip);

			GameObject sound = Game.Instance.Play2dSound(clip);
			// Waits of 0.4 and then 0.2 s straddle the clip's end: the object from Play2dSound
			// exists before it and is gone after.
			run.Do("wait 0.4");
			Assert.True(sound != null);
			run.Do("wait 0.2");
			Assert.True(sound == null);
			Assert.False(source.isPlaying);
		}
	}

	[Fact]
	public void AStopSoundActionFadesOutAgainWhenItRunsAgain()
	{
		using (GameRun run = new GameRun())
		{
			AudioSource source = new GameObject("Sound").AddComponent<AudioSource>();
			ActionStopSound stopSound = source.gameObject.AddComponent<ActionStopSound>();
			// Two passes show the action can run again: each pass restores volume and playback, is
			// still fading at 0.2 s, and is finished with the source stopped by 0.7 s.
			for (int i = 0; i < 2; i++)
			{
				source.volume = 1;
				source.Play();
				stopSound.Action();
				run.Do("wait 0.2");
				Assert.False(stopSound.IsFinished());
				run.Do("wait 0.5");
				Assert.True(stopSound.IsFinished());
				Assert.False(source.isPlaying);
			}
		}
	}

	[Fact]
	public void TheChildrenOfATopLevelObjectAreFound()
	{
		using (GameRun run = new GameRun())
		{
			Assert.Equal(4, Utils.getChildrenInObject(GameObject.Find("GameWorld"), true).Count);
			Assert.Equal(4, Game.getChildrenInObject(GameObject.Find("GameWorld"), true).Count);
		}
	}

	[Fact]
	public void ALocationLoggerLogsItsPosition()
	{
		using (GameRun run = new GameRun())
		{
			GameObject obj = new GameObject("Logged");
			obj.transform.position = new Vector3(1, 2, 0);
			obj.AddComponent<LocationLogger>();
			run.Do("wait 0.1");
			Assert.Contains("Location - (1.00, 2.00, 0.00)", run.Log.ToString());
		}
	}

	[Fact]
	public void ATweenedObjectGoesRoundItsCircleAndPauses()
	{
		using (GameRun run = LevelTests.StartLevel())
		{
			GameObject cloud = GameObject.Find("Cloud");
			TweenObject tween = cloud.GetComponent<TweenObject>();
			// The path's first two points are (-2, 3) and (0, 3.5); once playing again, the cloud
			// must stay within x -2..2 and y 2.5..3.5, with 0.01 of slack.
			List<Vector2> points = tween.tweener.getPoints(cloud);
			Assert.Equal(new Vector2(-2, 3), points[0]);
			Assert.Equal(new Vector2(0, 3.5f), points[1]);
			tween.PauseTween(false);
			Vector3 position = cloud.transform.position;
			run.Do("wait 1");
			Assert.Equal(position, cloud.transform.position);
			tween.PlayTween(false);
			run.Do("wait 1");
			Assert.NotEqual(position, cloud.transform.position);
			Assert.InRange(cloud.transform.position.x, -2.01f, 2.01f);
			Assert.InRange(cloud.transform.position.y, 2.49f, 3.51f);
		}
	}

	[Fact]
	public void CameraSizeKeepsTheHalfWidth()
	{
		using (GameRun run = new GameRun())
		{
			Camera camera = new GameObject("Camera").AddComponent<Camera>();
			camera.gameObject.AddComponent<CameraSize>().size = 4;
			run.Do("wait 0.1");
			// Orthographic size must equal size / aspect, which keeps the half width at 4 units;
			// with a 16:9 aspect that is 2.25.
			Assert.Equal(4 / camera.aspect, camera.orthographicSize, 4);
		}
	}

	[Fact]
	public void ARendererLayerSortsTheMeshOrEveryParticle()
	{
		using (GameRun run = new GameRun())
		{
			GameObject mesh = new GameObject("Mesh");
			MeshRenderer meshRenderer = mesh.AddComponent<MeshRenderer>();
			RendererLayer meshLayer = mesh.AddComponent<RendererLayer>();
			meshLayer.UpdateLayer(false, "Top", 5);
			Assert.Equal("Top", meshRenderer.sortingLayerName);
			Assert.Equal(5, meshRenderer.sortingOrder);

			GameObject sparks = new GameObject("Sparks");
			// Sparks stays inactive until both particle children and its RendererLayer exist;
			// Unity runs Awake for components on an inactive object only once it is activated.
			sparks.SetActive(false);
			List<Renderer> renderers = new List<Renderer>();
			for (int i = 0; i < 2; i++)
			{
				GameObject particle = new GameObject("Particle");
				particle.transform.parent = sparks.transform;
				particle.AddComponent<ParticleSystem>();
				renderers.Add(particle.AddComponent<ParticleSystemRenderer>());
			}
			RendererLayer particleLayer = sparks.AddComponent<RendererLayer>();
			sparks.SetActive(true);
			particleLayer.UpdateLayer(true, "Top", 2);
			Assert.All(renderers, renderer => Assert.Equal(2, renderer.sortingOrder));
		}
	}

	[Fact]
	public void AStateObjectRunsItsStateWithTheTimeSpentInIt()
	{
		using (GameRun run = new GameRun())
		{
			StateObject states = new GameObject("States").AddComponent<StateObject>();
			List<float> times = new List<float>();
			states.AddState(1, time => times.Add(time));
			states.SetState(1);
			run.Do("wait 0.1");
			Assert.Equal(3, times.Count);
			// Three calls arrive within 0.1 s and the third receives three frames of time, so the
			// callback gets the total time spent in state 1 rather than one frame's delta.
			Assert.Equal(3 * Player.FrameTime, times[2], 4);
		}
	}

	[Fact]
	public void AnInputReceiverCallsTheCurrentStateOnItsTrigger()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4", "click ChooseLevelState.OnChooseLevel 1", "wait 2");
			InputReceiver receiver = new GameObject("PauseButton").AddComponent<InputReceiver>();
			receiver.trigger = InputReceiver.Trigger.OnClick;
			receiver.message = "onPause";
			// With the trigger set to OnClick, a press alone must not send onPause; only the click
			// leads back to the level choice.
			receiver.SendMessage("OnPress", true);
			Assert.IsType<PuzzleState>(run.State);
			receiver.SendMessage("OnClick");
			run.Do("wait 2");
			Assert.IsType<ChooseLevelState>(run.State);
		}
	}

	[Fact]
	public void AFactoryCreatesTheRegisteredTypesByName()
	{
		Factory<BaseState> factory = new Factory<BaseState>();
		// Types are registered by GenerateFromAssembly and created by class name; an unregistered
		// name throws KeyNotFoundException.
		factory.GenerateFromAssembly();
		Assert.IsType<ParentsState>(factory.CreateObject("ParentsState"));
		Assert.Throws<KeyNotFoundException>(() => factory.CreateObject("Nothing"));
	}

	[Fact]
	public void MusicFadesInOnTheMenusAndOutWhenALevelIsChosen()
	{
		using (GameRun run = new GameRun())
		{
			AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
			// By 5.5 s the menu music has faded in to 0.7; choosing a level must bring it to 0 and
			// stop it within 2 s.
			run.Do("wait 5.5");
			Assert.True(music.isPlaying);
			Assert.Equal(0.7f, music.volume);
			run.Do("click ChooseLevelState.OnChooseLevel 1", "wait 2");
			Assert.False(music.isPlaying);
			Assert.Equal(0, music.volume);
		}
	}

	[Fact]
	public void TheLevelScrollSnapsAfterADragButNotDuringAFastFling()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4");
			ScrollRect scroll = GameObject.Find("ScrollRect").GetComponent<ScrollRect>();
			scroll.horizontalNormalizedPosition = 0.33f;
			scroll.verticalNormalizedPosition = 0.33f;
			// A downward velocity of 500 is set before the drag; after 5 s the horizontal position
			// must end at 0.4 within two decimals, while the vertical one stays at 0.33.
			scroll.velocity = new Vector2(0, -500);
			run.Do("uidrag ScrollRect 0 0", "wait 5");
			Assert.Equal(0.4f, scroll.horizontalNormalizedPosition, 2);
			Assert.Equal(0.33f, scroll.verticalNormalizedPosition, 4);
		}
	}
}
