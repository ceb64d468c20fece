// The host's part that the engine plays on a device: builds the scene, runs the frames and turns the
// commands read from standard input into a player's taps, keys and focus changes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
	public const float Step = 1f / 60f;

	private readonly TextWriter output;
	private readonly bool realTime;
	private readonly Stopwatch clock = Stopwatch.StartNew();
	private readonly Dictionary<Transform, Vector3> lastPositions = new Dictionary<Transform, Vector3>();
	private readonly Dictionary<Transform, float> velocities = new Dictionary<Transform, float>();

	public Host(TextWriter output, bool realTime)
	{
		this.output = output;
		this.realTime = realTime;
	}

	public MenuManager Manager { get; private set; }

	/// <summary>
	/// A fresh engine, the save in prefsFile and the scene built; the first frame starts it.
	/// </summary>
	public void Start(string prefsFile, int seed)
	{
		Engine.Reset();
		Engine.PrefsFile = prefsFile;
		UnityEngine.Random.InitState(seed);
		Manager = Scene.Build();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step(Step);
			Track();
			if (realTime)
			{
				long due = (long)(clock.ElapsedMilliseconds + Step * 1000f);
				while (clock.ElapsedMilliseconds < due)
				{
					Thread.Sleep(1);
				}
			}
		}
	}

	public void Wait(float seconds)
	{
		Frames(Mathf.RoundToInt(seconds / Step));
	}

	/// <summary>
	/// Runs one command; false once the player quits.
	/// </summary>
	public bool Execute(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		switch (words[0])
		{
			case "wait":
				Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				return true;
			case "click":
				Click(words[1], words[2], words.Length > 3 ? words[3] : null);
				break;
			case "back":
				Engine.Press(KeyCode.Escape);
				break;
			case "focus":
				Engine.Focus(words[1] == "on");
				break;
			case "pause":
				Engine.Pause(words[1] == "on");
				break;
			case "dialog":
				AndroidDialog.Answer(words[1] == "yes");
				break;
			case "aim":
				Aim();
				break;
			case "show":
				Show();
				return true;
			case "quit":
				Engine.Quit();
				return false;
			default:
				output.WriteLine("unknown command: " + words[0]);
				return true;
		}
		Frames(1);
		return true;
	}

	public Menu GetMenu(MenuState state)
	{
		return Manager.GetMenu(state);
	}

	/// <summary>
	/// A button press: the public method of a menu whose input is on.
	/// </summary>
	public void Click(string menuName, string methodName, string argument)
	{
		Menu menu = GetMenu((MenuState)Enum.Parse(typeof(MenuState), menuName, true));
		if (menu == null || !menu.GetComponent<GraphicRaycaster>().enabled)
		{
			output.WriteLine(menuName + " is not shown");
			return;
		}
		int count = argument == null ? 0 : 1;
		MethodInfo method = menu.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
		if (method == null)
		{
			output.WriteLine(menuName + " has no button " + methodName);
			return;
		}
		object[] arguments = count == 0 ? null : new object[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType) };
		method.Invoke(menu, arguments);
	}

	/// <summary>
	/// The displayed menus, bottom to top by camera depth, with the texts that are showing.
	/// </summary>
	public void Show()
	{
		IEnumerable<Menu> shown = All<Menu>(Manager.transform)
			.Where(m => m.GetComponentInChildren<Camera>().enabled)
			.OrderBy(m => m.GetComponentInChildren<Camera>().depth);
		foreach (Menu menu in shown)
		{
			IEnumerable<string> texts = All<Text>(menu.transform)
				.Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text))
				.Select(t => t.name + " \"" + t.text + "\"");
			output.WriteLine("[" + menu.State + "] " + string.Join(", ", texts));
		}
	}

	public static IEnumerable<T> All<T>(Transform root)
	{
		T own = root.GetComponent<T>();
		if (own != null)
		{
			yield return own;
		}
		foreach (Transform child in root)
		{
			foreach (T found in All<T>(child))
			{
				yield return found;
			}
		}
	}

	/// <summary>
	/// Waits until a gift dropped now lands on the next open chimney or leprechaun, then taps.
	/// </summary>
	public void Aim()
	{
		GameMenu game = (GameMenu)GetMenu(MenuState.Game);
		for (int frame = 0; frame < 60 * 30; frame++)
		{
			if (game.GameData.CheckOver())
			{
				break;
			}
			if (CheckAim(game))
			{
				output.WriteLine("aim: tap");
				game.Gift();
				return;
			}
			Frames(1);
		}
		output.WriteLine("aim: nothing to aim at");
	}

	private bool CheckAim(GameMenu game)
	{
		// A tap drops nothing while the last drop cools down or a tutorial step is still to come, and
		// the player waits for the gift in the air to land.
		CharacterView character = Scene.Get<CharacterView>(game, "character");
		if (character == null || Scene.Get<bool>(game, "gift") || Scene.Get<bool>(game, "tutorial") || Scene.Get<Transform>(game, "giftRoot").childCount > 0)
		{
			return false;
		}
		string characterID = game.CharacterData.GetCharacterID();
		GiftView gift = game.CharacterData.GetGift(characterID);
		float speed = Scene.Get<float>(gift, "speed");
		float giftWidth = gift.GetComponent<BoxCollider2D>().size.x;
		Vector3 mount = character.GetGiftMount();
		foreach (BoxCollider2D target in Targets())
		{
			Vector3 position = target.transform.position + (Vector3)target.offset;
			if (!velocities.TryGetValue(target.transform, out float velocity) || position.y > mount.y)
			{
				continue;
			}
			float time = 0.1f + (mount.y - position.y) / speed;
			float x = position.x + velocity * time;
			if (Mathf.Abs(x - mount.x) < (target.size.x + giftWidth) * 0.3f)
			{
				return true;
			}
		}
		return false;
	}

	private IEnumerable<BoxCollider2D> Targets()
	{
		foreach (GameObject obj in Engine.Objects.ToList())
		{
			BoxCollider2D box = obj.GetComponent<BoxCollider2D>();
			bool open = obj.GetComponent<ChimneyView>() != null || obj.GetComponent<LepriconTrigger>() != null;
			if (open && box != null && box.enabled && obj.activeInHierarchy)
			{
				yield return box;
			}
		}
	}

	/// <summary>
	/// Keeps each target's last velocity, so a frozen frame still knows how fast it will move on.
	/// </summary>
	private void Track()
	{
		foreach (BoxCollider2D box in Targets())
		{
			Transform transform = box.transform;
			Vector3 position = transform.position;
			if (lastPositions.TryGetValue(transform, out Vector3 last) && Time.deltaTime > 0f && position.x != last.x)
			{
				velocities[transform] = (position.x - last.x) / Time.deltaTime;
			}
			lastPositions[transform] = position;
		}
	}

	public static void Main(string[] args)
	{
		string prefsFile = args.Length > 0 ? args[0] : "save.prefs";
		Host host = new Host(Console.Out, true);
		host.Start(prefsFile, 7);
		host.Frames(1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!host.Execute(line))
			{
				break;
			}
		}
	}
}
