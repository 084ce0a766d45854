/*
 * Plays typed commands against the running scene: Execute splits a line into words and picks a
 * handler by the first word. Numbers are read with the invariant culture. Touch and drag turn
 * world points into screen points through GameCamera and feed Host.SetTouches one touch per frame.
 * Click reaches a public method on a component of "Logic" by reflection, and uidrag calls an
 * object's drag-handler interfaces directly. Look prints the state and the object tree, and every
 * handler except look and quit ends with Host.Frame calls of FrameTime each.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Stands in for the touch screen and the scene's buttons: runs the frames, 30 to the second, and
/// plays one typed command at a time.
/// </summary>
public class Player
{
	/// <summary>
	/// One step of the clock, about 0.0333 s, so Wait(1) runs Round(30) = 30 steps.
	/// </summary>
	public const float FrameTime = 1.0f / 30.0f;
	/// <summary>
	/// Number of Moved steps in drag and uidrag, a third of a second at 30 steps per second.
	/// </summary>
	private const int DragFrames = 10;

	/// <summary>
	/// Returns false for quit.
	/// </summary>
	public bool Execute(string line)
	{
		// RemoveEmptyEntries keeps repeated spaces from making empty words, so a blank line gives
		// zero words and is skipped without an echo.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		Console.WriteLine("> " + line);
		switch (words[0])
		{
		case "wait":
			Wait(Number(words[1]));
			break;
		case "click":
			// The third word is optional, and null asks for a method with no parameter.
			Click(words[1], words.Length > 2 ? words[2] : null);
			Host.Frame(FrameTime);
			break;
		case "touch":
			// Start and end are the same point and there are no move steps, so this gives only
			// Began and Ended.
			Press(Number(words[1]), Number(words[2]), Number(words[1]), Number(words[2]), 0);
			break;
		case "drag":
			Press(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), DragFrames);
			break;
		case "uidrag":
			UiDrag(words[1], Number(words[2]), Number(words[3]));
			break;
		case "back":
			Host.PressKey(KeyCode.Escape);
			Host.Frame(FrameTime);
			break;
		case "look":
			// "look all" also prints inactive objects.
			Look(words.Length > 1 && words[1] == "all");
			break;
		case "quit":
			// False ends Program's read loop.
			return false;
		default:
			Console.WriteLine("Unknown command: " + words[0]);
			break;
		}
		return true;
	}

	public void Wait(float seconds)
	{
		// Rounds seconds to whole steps: 0.5 gives 15 steps, while 0.01 rounds to 0 and runs none.
		for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
		{
			Host.Frame(FrameTime);
		}
	}

	/// <summary>
	/// A button of the scene: calls a public method of a component on "Logic", with no argument, an
	/// int or a string.
	/// </summary>
	private void Click(string target, string arg)
	{
		// The target is "Component.Method": the first part is a component type name looked up on
		// "Logic", the second a method name.
		string[] parts = target.Split('.');
		Component component = GameObject.Find("Logic").GetComponent(parts[0]);
		int number;
		// TryParse of null gives false, so with no argument isNumber stays false.
		bool isNumber = int.TryParse(arg, out number);
		// GetMethods lists public methods, inherited ones included; with no such component the
		// loop is empty and the message at the end is printed.
		foreach (MethodInfo method in component == null ? new MethodInfo[0] : component.GetType().GetMethods())
		{
			ParameterInfo[] parameters = method.GetParameters();
			// Skips other names, methods with two or more parameters, and parameterless methods
			// when an argument was given.
			if (method.Name != parts[1] || parameters.Length > 1 || (parameters.Length == 0 && arg != null))
			{
				continue;
			}
			// A parameter of a reference type other than string, given no argument, stays null, so
			// "click LogicState.onPause" calls onPause(null).
			object[] args = new object[parameters.Length];
			if (parameters.Length == 1)
			{
				Type type = parameters[0].ParameterType;
				if (type == typeof(int) && isNumber)
				{
					args[0] = number;
				}
				else if (type == typeof(string) && arg != null)
				{
					args[0] = arg;
				}
				else if (type.IsValueType || arg != null)
				{
					continue;
				}
			}
			try
			{
				// The first method that fits wins, in the order GetMethods returns them.
				method.Invoke(component, args);
			}
			catch (TargetInvocationException e)
			{
				// Reflection wraps exceptions thrown inside the called method, so the inner one is
				// logged and the click still counts as done.
				Debug.LogError(e.InnerException);
			}
			return;
		}
		Console.WriteLine("No button calls " + target + (arg == null ? "" : " " + arg));
	}

	/// <summary>
	/// A finger on the screen at world point (x1, y1), moved to (x2, y2) over the given frames, then
	/// lifted.
	/// </summary>
	private void Press(float x1, float y1, float x2, float y2, int moveFrames)
	{
		Camera camera = GameCamera();
		// World points are taken at z = 0.
		Vector2 from = camera.WorldToScreenPoint(new Vector3(x1, y1, 0));
		Vector2 to = camera.WorldToScreenPoint(new Vector3(x2, y2, 0));
		// Each Touch call is one frame, so drag gives Began, ten Moved frames at 0.1 to 1.0 of the
		// way, Ended and one more frame: 13 frames in all.
		Touch(from, TouchPhase.Began);
		for (int i = 1; i <= moveFrames; i++)
		{
			Touch(Vector2.Lerp(from, to, (float)i / moveFrames), TouchPhase.Moved);
		}
		Touch(to, TouchPhase.Ended);
		Host.Frame(FrameTime);
	}

	private void Touch(Vector2 position, TouchPhase phase)
	{
		Host.SetTouches(new Touch { position = position, phase = phase });
		Host.Frame(FrameTime);
	}

	/// <summary>
	/// Drags a UI object through its own drag handlers, from where it stands to world point (x, y).
	/// </summary>
	private void UiDrag(string name, float x, float y)
	{
		// GameObject.Find only finds active objects.
		GameObject obj = GameObject.Find(name);
		if (obj == null)
		{
			Console.WriteLine("No active object " + name);
			return;
		}
		Camera camera = GameCamera();
		Vector2 from = camera.WorldToScreenPoint(obj.transform.position);
		Vector2 to = camera.WorldToScreenPoint(new Vector3(x, y, 0));
		// Inactive children are included, but the checks below keep only scripts on obj itself.
		MonoBehaviour[] scripts = obj.GetComponentsInChildren<MonoBehaviour>(true);
		foreach (MonoBehaviour script in scripts)
		{
			if (script.gameObject == obj && script is IBeginDragHandler)
			{
				((IBeginDragHandler)script).OnBeginDrag(Pointer(from));
			}
		}
		// With the frame after each phase, uidrag takes 12 frames: begin, ten drag steps and end.
		Host.Frame(FrameTime);
		for (int i = 1; i <= DragFrames; i++)
		{
			foreach (MonoBehaviour script in scripts)
			{
				if (script.gameObject == obj && script is IDragHandler)
				{
					((IDragHandler)script).OnDrag(Pointer(Vector2.Lerp(from, to, (float)i / DragFrames)));
				}
			}
			Host.Frame(FrameTime);
		}
		foreach (MonoBehaviour script in scripts)
		{
			if (script.gameObject == obj && script is IEndDragHandler)
			{
				((IEndDragHandler)script).OnEndDrag(Pointer(to));
			}
		}
		Host.Frame(FrameTime);
	}

	private static PointerEventData Pointer(Vector2 position)
	{
		return new PointerEventData { pointerId = 0, position = position };
	}

	/// <summary>
	/// The camera that the game reads touches with: the level's own one while a level is on.
	/// </summary>
	private static Camera GameCamera()
	{
		// States that are not BaseGameState, such as LogoState, give null here and fall back to
		// the scene's "Main Camera".
		BaseGameState state = Game.Instance.GetState() as BaseGameState;
		if (state != null && state.mainCamera != null)
		{
			return state.mainCamera;
		}
		return GameObject.Find("Main Camera").GetComponent<Camera>();
	}

	private void Look(bool all)
	{
		BaseState state = Game.Instance.GetState();
		Console.WriteLine("State: " + (state == null ? "none" : state.GetType().Name));
		foreach (GameObject root in Host.Roots())
		{
			Print(root.transform, "", all);
		}
	}

	private static void Print(Transform transform, string indent, bool all)
	{
		GameObject obj = transform.gameObject;
		// The object's own active flag decides, and skipping returns before its children, so a
		// hidden branch is left out whole.
		if (!obj.activeSelf && !all)
		{
			return;
		}
		Vector3 position = transform.position;
		// Invariant culture with at most two decimals: a position of (1.234, -4) prints as "(1.23,
		// -4)".
		string line = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##})", indent, obj.name, position.x, position.y);
		if (!obj.activeSelf)
		{
			line += " hidden";
		}
		Text text = obj.GetComponent<Text>();
		if (text != null)
		{
			line += " \"" + text.text + "\"";
		}
		Image image = obj.GetComponent<Image>();
		if (image != null && image.sprite != null)
		{
			// A red channel below 1 is shown as grey.
			line += " [" + image.sprite.name + (image.color.r < 1 ? ", grey" : "") + "]";
		}
		Animator animator = obj.GetComponent<Animator>();
		if (animator != null && animator.currentState != null)
		{
			line += " playing " + animator.currentState;
		}
		Console.WriteLine(line);
		// Children are indented two more spaces per level.
		foreach (Transform child in transform)
		{
			Print(child, indent + "  ", all);
		}
	}

	private static float Number(string word)
	{
		// Parsing is culture-independent, so "0.5" reads the same on any machine, and a word that
		// is not a number throws FormatException.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
