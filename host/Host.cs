/*
 * Runs the game from text commands. Main boots a fresh engine with the registered scenes, then
 * passes each line from standard input to Do. Do strips a '#' comment, splits the rest into words,
 * echoes them and hands them to Command. Any exception is printed as "error: " plus its message,
 * so one bad line never ends the run. Commands find their targets by name through Newest, which
 * scans Engine.Objects from its last entry back. Screen lists the active objects' texts, buttons
 * and toggles.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Loads scene 0, then reads one command a line from standard
/// input until its end, printing each command after "> ".
/// </summary>
public static class Host
{
	public static void Main()
	{
		// Boot runs before any input is read, so the first command already sees scene 0.
		Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
			Do(line);
	}

	/// <summary>A new start: no objects, no prefs, scene 0 loaded.</summary>
	public static void Boot()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadFirstScene();
	}

	public static void Do(string line)
	{
		// Everything after '#' is dropped, so "wait 1 # note" runs "wait 1". A line that holds
		// only a comment leaves no words and is skipped without an echo.
		int comment = line.IndexOf('#');
		if (comment >= 0)
			line = line.Substring(0, comment);
		string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// The echo joins the words with single spaces, so runs of spaces or tabs in the input do
		// not appear.
		Console.WriteLine("> " + string.Join(" ", words));
		try
		{
			Command(words);
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.Message);
		}
		// This is reached after every line, including one whose command threw, because the catch
		// above handles the exception.
		Engine.FlushDestroys();
	}

	static void Command(string[] words)
	{
		// A missing argument makes words[1] or words[2] throw IndexOutOfRangeException, which Do
		// prints as an error.
		switch (words[0])
		{
			case "wait":
				Engine.Run(Number(words[1]));
				break;
			case "click":
				Button button = Newest<Button>(words[1]);
				// A disabled or non-interactable button prints a message instead of firing
				// onClick.
				if (Clickable(button))
					button.onClick.Invoke();
				else
					Console.WriteLine(words[1] + " can't be clicked");
				break;
			case "toggle":
				Toggle toggle = Newest<Toggle>(words[1]);
				// Setting isOn on a Unity Toggle fires its onValueChanged, so listeners run as
				// they would for a real tap.
				toggle.isOn = !toggle.isOn;
				break;
			case "touch":
				Engine.Touch(Number(words[1]), Number(words[2]));
				break;
			case "release":
				Engine.Release();
				break;
			case "key":
				// The parse ignores case, so "space" gives KeyCode.Space. An unknown key name
				// throws ArgumentException, which is reported as an error.
				Engine.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "keyup":
				Engine.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "scroll":
				Newest<ScrollRect>(words[1]).horizontalNormalizedPosition = Number(words[2]);
				break;
			case "hit":
				Engine.Collide(Newest<Transform>(words[1]).gameObject, Newest<Transform>(words[2]).gameObject);
				break;
			case "enter":
				Engine.Enter(Newest<Transform>(words[1]).gameObject, Newest<Transform>(words[2]).gameObject);
				break;
			case "screen":
				Console.Write(Screen());
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	/// <summary>The active scene's name, then each active object's text (but empty ones), button and toggle.</summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "\n");
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy)
				continue;
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
				screen.AppendFormat("  {0}: \"{1}\"\n", go.name == "Text" ? go.transform.parent.name : go.name, text.text);
			if (go.GetComponent<Button>() != null)
				screen.AppendFormat("  [{0}{1}]\n", go.name, Clickable(go.GetComponent<Button>()) ? "" : " -");
			if (go.GetComponent<Toggle>() != null)
				screen.AppendFormat("  {0} {1}\n", go.name, go.GetComponent<Toggle>().isOn ? "on" : "off");
		}
		return screen.ToString();
	}

	static bool Clickable(Button button)
	{
		return button.enabled && button.IsInteractable();
	}

	/// <summary>The newest active object so named (a copy's "(Clone)" may be left out) that has a T.</summary>
	public static T Newest<T>(string name) where T : Component
	{
		GameObject[] objects = Engine.Objects;
		for (int i = objects.Length - 1; i >= 0; i--)
		{
			GameObject go = objects[i];
			// The "(Clone)" form matches copies made by Instantiate, so "Pause" finds
			// "Pause(Clone)".
			if (go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)") && go.GetComponent<T>() != null)
				return go.GetComponent<T>();
		}
		throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
	}

	static float Number(string word)
	{
		// The invariant culture makes "0.5" parse the same on every machine; "0,5" throws a
		// FormatException.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
