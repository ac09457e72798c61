using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: loads level 0, then takes one typed line at a time (a click on a button, a
/// key, a host message) and runs the frames until the game waits for the player.
/// </summary>
public class Host
{
	public const float FrameTime = 1 / 60f;
	const int MaxFrames = 300 * 60;

	readonly TextWriter output;

	public Host(TextWriter output)
	{
		this.output = output;
		Engine.Reset();
		Engine.Out = output;
		Scenes.Register();
		Application.LoadLevel(0);
		RunUntilWaiting();
	}

	public bool Quit { get { return Engine.QuitRequested; } }

	public void Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : null;
		switch (words[0]) {
			case "": return;
			case "key": Engine.Press(Enum.Parse<KeyCode>(argument, true)); break;
			case "click": Engine.Click(); break;
			case "type":
				string[] seat = argument.Split(' ', 2);
				MainMenuManager.Instance.playerNames[int.Parse(seat[0]) - 1].text = seat.Length > 1 ? seat[1] : "";
				break;
			case "wait":
				for (int i = (int)(float.Parse(argument, CultureInfo.InvariantCulture) / FrameTime); i > 0 && !Quit; i--) Engine.Frame(FrameTime);
				break;
			default:
				if (!Call(words[0], argument)) {
					output.WriteLine("No active behaviour has " + words[0]);
					return;
				}
				break;
		}
		RunUntilWaiting();
		output.WriteLine(Screen());
	}

	// Calls the public method on each active behaviour that has it, as a button's click does.
	static bool Call(string name, string argument)
	{
		bool called = false;
		int given = argument == null ? 0 : 1;
		foreach (MonoBehaviour behaviour in Engine.Components<MonoBehaviour>()) {
			MethodInfo method = behaviour.GetType().GetMethods().FirstOrDefault(m => m.Name == name
				&& m.GetParameters().Count(p => !p.IsOptional) <= given && m.GetParameters().Length >= given);
			if (method == null) continue;
			object[] args = method.GetParameters().Select((p, i) => i < given
				? Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
			try { method.Invoke(behaviour, args); }
			catch (TargetInvocationException e) { Engine.Report(behaviour.GetType().Name + "." + name, e.InnerException); }
			called = true;
		}
		return called;
	}

	// The game waits for the player while the intro plays, when it is paused, or when no coroutine waits
	// and the active train is not driving.
	static bool Waiting {
		get {
			if (Time.timeScale == 0) return true;
			if (Engine.StartsPending) return false;
			GameManager game = GameManager.Instance;
			if (game != null && !game.started && !game.jumpIntro && !game.testQuizMode) return true;
			TrainDriver train = game != null ? game.activeTrain : null;
			bool driving = train != null && train.gameObject.activeInHierarchy && !train.stop && train.housesToDrive > 0;
			return !Engine.CoroutinesWaiting && !driving;
		}
	}

	public void RunUntilWaiting()
	{
		int frames = 0;
		do Engine.Frame(FrameTime); while (!Quit && !Waiting && ++frames < MaxFrames);
	}

	public string Screen()
	{
		var lines = Engine.Components<Component>()
			.Select(c => (c.name, text: (c as Text)?.text ?? (c as TextMesh)?.text))
			.Where(l => !string.IsNullOrEmpty(l.text))
			.Select(l => l.name + ": " + l.text.Replace('\n', ' '));
		var playing = Engine.Components<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name);
		return string.Join(Environment.NewLine, lines) + Environment.NewLine + "Playing: " + string.Join(", ", playing);
	}
}
