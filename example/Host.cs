// The start does the host's part, which Unity's player does for the game: it registers the scenes, loads
// scene 0 and plays the commands that it reads from standard input, one a line; at the end of input, or
// when the game quits, it writes PlayerPrefs back to PlayerPrefs.txt.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	const string prefsFile = "PlayerPrefs.txt";

	public static void Main() {
		if (File.Exists(prefsFile))
			foreach (string[] pair in File.ReadAllLines(prefsFile).Select(l => l.Split('=')).Where(p => p.Length == 2))
				PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
		Boot();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Play(line);
		File.WriteAllLines(prefsFile, PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value));
	}

	public static void Boot() {
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.LoadPending();
	}

	/// <summary>Plays one command: show runs no frame, wait runs N, the others one.</summary>
	public static void Play(string line) {
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Action input;
		try {
			switch (word[0]) {
			case "wait":
				for (int i = int.Parse(word[1]); i > 0; i--)
					Engine.Frame();
				return;
			case "show":
				Show();
				return;
			case "click":
				Vector3 point = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
				input = () => {
					Input.mousePosition = point;
					Input.mouseDown = true;
				};
				break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(word[1]);
				input = () => Input.key = key;
				break;
			case "press":
				GameObject target = GameObject.Find(word[1]) ?? throw new ArgumentException();
				input = () => Engine.Message(target, word[2]);
				break;
			case "toggle":
				Toggle toggle = GameObject.Find(word[1]).GetComponent<Toggle>();
				input = () => toggle.isOn = !toggle.isOn;
				break;
			default:
				throw new ArgumentException();
			}
		} catch (Exception) {
			Console.Error.WriteLine("skipped: " + line);
			return;
		}
		Engine.Frame(input);
	}

	static void Show() {
		Console.WriteLine("scene " + Engine.scenes[Application.loadedLevel].Key);
		foreach (GameObject o in Engine.objects.Where(o => o.activeSelf)) {
			Vector3 p = o.transform.position;
			string s = $"{o.name} ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})";
			Text text = o.GetComponent<Text>();
			Toggle toggle = o.GetComponent<Toggle>();
			AudioSource audio = o.GetComponent<AudioSource>();
			Rigidbody2D body = o.GetComponent<Rigidbody2D>();
			if (text != null)
				s += $" \"{text.text}\"";
			if (toggle != null)
				s += toggle.isOn ? " on" : " off";
			if (audio != null)
				s += (audio.clip != null ? " " + audio.clip.name : "") + (audio.isPlaying ? " playing" : " stopped") + (audio.mute ? " muted" : "");
			if (body != null)
				s += $" velocity ({body.velocity.x:0.00}, {body.velocity.y:0.00}) gravityScale {body.gravityScale}";
			Console.WriteLine(s);
		}
	}
}
