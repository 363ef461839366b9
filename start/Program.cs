// The start: does the engine's part. It loads "Load Scene", then reads one command a line from
// standard input; time passes only when a command says so.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Builds the Commands first, which loads the first level and runs one frame, then passes each
	/// line of standard input to Run. HasQuit is tested before ReadLine, so no further line is read
	/// once a command has quit. At the end of input an explicit quit is sent, so Engine.Quit runs
	/// either way.
	/// </summary>
	public static void Main(string[] args)
	{
		Commands commands = new Commands(args);
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
			commands.Run(line);
		}
		if (!Engine.HasQuit) { commands.Run("quit"); }
	}
}

/// <summary>The options and commands of the start; Program and the tests drive the game through it.</summary>
public class Commands
{
	/// <summary>
	/// Printed for an unknown command. It is also printed for a known one whose arguments fail
	/// every guard of its cases, such as "tap 5" or "drag 1 2 3".
	/// </summary>
	const string Usage = "commands: wait S | tap X Y | tap NAME | drag X1 Y1 X2 Y2 | key Escape | alert BUTTON | resize W H | pause | resume | quit | screen";
	/// <summary>
	/// Starts empty, so the first non-empty set of labels is printed.
	/// </summary>
	string m_LastLabels = "";

	// --offline: no network; --updates URL: the update server's address.
	public Commands(string[] args)
	{
		Engine.Reset();
		// IndexOf gives -1 when the option is missing. The URL is the word after the option, so
		// "--updates" as the last argument gives null, the same as leaving it out.
		int updates = Array.IndexOf(args, "--updates");
		iPhoneSettings.internetReachability = args.Contains("--offline") ? iPhoneNetworkReachability.NotReachable : iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		Scenes.Register(updates >= 0 && updates + 1 < args.Length ? args[updates + 1] : null);
		Engine.LoadLevel("Load Scene");
		// One frame runs before the first print, so labels the loaded level shows in its first
		// frame appear at start.
		Frames(1);
		PrintLabels();
	}

	/// <summary>
	/// The first word picks the command. rest is everything after it with the outer spaces trimmed,
	/// and n holds each later word as a number, or NaN when it does not parse. Each case's guard
	/// checks the count and kind of arguments, so wrong input drops to the usage line; the labels
	/// are printed after every command, the usage line included.
	/// </summary>
	public void Run(string line)
	{
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return;
		}
		string rest = line.Trim().Substring(w[0].Length).Trim();
		// Parsing uses the invariant culture, so "0.5" reads the same whatever the machine's
		// locale. For "tap 10 x", n is [10, NaN] and numbers is false, so the line falls to the
		// tap-by-name case with rest "10 x".
		float[] n = w.Skip(1).Select(s => { float f; return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : float.NaN; }).ToArray();
		bool numbers = n.Length > 0 && !n.Any(float.IsNaN);
		switch (w[0]) {
			// Seconds become whole frames, rounded. With a frame time of 0.02 s, "wait 1" runs 50
			// frames, while a wait under half a frame runs none. Only the first number is used.
			case "wait" when numbers:
				Frames((int)Math.Round(n[0] / Engine.FrameTime));
				break;
			// A tap is a drag with no steps: press in one frame and release in the next, two
			// frames in all.
			case "tap" when numbers && n.Length == 2:
				Drag(new Vector3(n[0], n[1]), new Vector3(n[0], n[1]), 0);
				break;
			case "tap" when rest.Length > 0:
				Vector3? point = PointOf(rest);
				// When the name is not found, PointOf has already printed why, and no frame runs.
				if (point.HasValue) { Drag(point.Value, point.Value, 0); }
				break;
			case "drag" when numbers && n.Length == 4:
				// Ten steps make a drag twelve frames long: the press, ten moves and the release.
				Drag(new Vector3(n[0], n[1]), new Vector3(n[2], n[3]), 10);
				break;
			case "key" when rest == "Escape":
				Input.SetKeyDown(KeyCode.Escape);
				Frames(1);
				break;
			case "alert" when rest.Length > 0:
				// The frame runs whether or not an alert had that button.
				if (!EtceteraAndroidManager.alertButtonClicked(rest)) { Console.WriteLine("No alert with a button \"" + rest + "\" is shown."); }
				Frames(1);
				break;
			case "resize" when numbers && n.Length == 2:
				// The casts truncate, so 1024.9 gives 1024. One frame then runs at the new size.
				Screen.width = (int)n[0];
				Screen.height = (int)n[1];
				Frames(1);
				break;
			case "pause":
			case "resume":
				// Pause and resume only send the message, with true for pause. No frame runs, so
				// time stands still until a later command.
				Engine.SendToAll("OnApplicationPause", w[0] == "pause");
				break;
			case "quit":
				Engine.Quit();
				break;
			case "screen":
				PrintScreen();
				break;
			default:
				Console.WriteLine(Usage);
				break;
		}
		PrintLabels();
	}

	// The GUI labels, when they differ from what was printed last.
	void PrintLabels()
	{
		// The last set is stored even when empty, so labels that disappear and come back print
		// again.
		string labels = string.Join(" | ", Engine.Labels);
		if (labels != m_LastLabels && labels.Length > 0) { Console.WriteLine("GUI: " + labels); }
		m_LastLabels = labels;
	}

	static void Frames(int count)
	{
		// Stops early once the game has quit, so a long wait after a quit ends at once.
		for (int i = 0; i < count && !Engine.HasQuit; i++) { Engine.Frame(); }
	}

	// Presses at one point, moves in steps while held, and releases at the other.
	static void Drag(Vector3 from, Vector3 to, int steps)
	{
		// Step i holds the pointer at fraction i/steps of the way: from (0,0) to (100,0) in 10
		// steps it passes 10, 20, up to 100. With zero steps the loop is skipped and the division
		// never happens.
		Input.SetMouse(from, true);
		Frames(1);
		for (int i = 1; i <= steps; i++) {
			Input.SetMouse(from + (to - from) * ((float)i / steps), true);
			Frames(1);
		}
		Input.SetMouse(to, false);
		Frames(1);
	}

	// The screen point of the named active object's collider.
	static Vector3? PointOf(string name)
	{
		// Returns null, after a message, when no object has that name, the object has no collider,
		// or there is no main camera. Otherwise the collider's world centre is projected through
		// the main camera.
		GameObject go = GameObject.Find(name);
		Collider c = go == null ? null : go.GetComponent<Collider>();
		if (c == null || Camera.main == null) {
			Console.WriteLine("No active object \"" + name + "\" with a collider.");
			return null;
		}
		return Camera.main.WorldToScreenPoint(c.worldCenter);
	}

	// The renderer's stand-in: every active object, indented by hierarchy, with what a player
	// would see of it.
	void PrintScreen()
	{
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2} s, timeScale {1}, screen {2} x {3}", Time.time, Time.timeScale, Screen.width, Screen.height));
		// Starts from the objects with no parent, and Print walks down to their children. The
		// roots are copied to a list before any printing.
		foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null).ToList()) { Print(go, ""); }
		foreach (string label in Engine.Labels) { Console.WriteLine("GUI label \"" + label + "\""); }
	}

	static void Print(GameObject go, string indent)
	{
		// An inactive object hides its whole subtree, since its children are never reached.
		if (!go.activeSelf) {
			return;
		}
		List<string> parts = new List<string> { indent + go.name };
		Transform t = go.transform;
		// Position, rotation and scale appear only when they differ from zero, zero and one.
		if (t.position != Vector3.zero) { parts.Add("pos " + t.position); }
		if (t.rotation.eulerAngles != Vector3.zero) { parts.Add("rot " + t.rotation.eulerAngles); }
		if (t.localScale != Vector3.one) { parts.Add("scale " + t.localScale); }
		foreach (Component c in go.GetComponents<Component>()) {
			string seen = Describe(c);
			if (seen != null) { parts.Add(seen); }
		}
		Console.WriteLine(string.Join(", ", parts));
		// Children are printed after their parent, two spaces deeper.
		foreach (Transform child in t) { Print(child.gameObject, indent + "  "); }
	}

	static string Describe(Component c)
	{
		// Cases are tested top to bottom and the first match wins. A null answer leaves the
		// component out of the line.
		switch (c) {
			case UILabel label:
				return "label \"" + label.text + "\"";
			case UISprite sprite:
				return "sprite " + sprite.spriteName;
			case UITexture texture:
				Texture image = texture.material == null ? null : texture.material.mainTexture;
				return image == null ? "texture none" : "texture " + image.name + " " + image.width + "x" + image.height;
			case UICheckbox checkbox:
				return checkbox.isChecked ? "checked" : "unchecked";
			case tk2dAnimatedSprite tk2d:
				// A clipId outside clipNames prints "?" instead of a clip name.
				return "tk2d " + (tk2d.clipId >= 0 && tk2d.clipId < tk2d.clipNames.Length ? tk2d.clipNames[tk2d.clipId] : "?") + (tk2d.playing ? " playing" : "");
			case Animation animation:
				// An animation that has never played is left out.
				return animation.lastPlayed == null ? null : "animation " + animation.lastPlayed + (animation.isPlaying ? " playing" : " ended");
			case AudioSource audio:
				return audio.isPlaying ? string.Format(CultureInfo.InvariantCulture, "audio {0} playing at volume {1}", audio.clip.name, audio.volume) : null;
			case ParticleSystem particles:
				return particles.IsAlive() ? "particles" : null;
			case Renderer renderer:
				Material m = renderer.material;
				return m == null ? null : "material " + m.name + (m.mainTexture == null ? "" : " with " + m.mainTexture.name);
			case Camera camera:
				return string.Format(CultureInfo.InvariantCulture, "camera rect ({0:F2}, {1:F2}, {2:F2}, {3:F2})", camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height);
			// The guard sends a mesh collider on to its own case. Without a main camera, any other
			// collider matches neither case and is left out.
			case Collider collider when Camera.main != null && !(collider is MeshCollider):
				Vector3 p = Camera.main.WorldToScreenPoint(collider.worldCenter);
				return string.Format(CultureInfo.InvariantCulture, "{0}at screen ({1:F0}, {2:F0})", collider.isTrigger ? "trigger " : "", p.x, p.y);
			case MeshCollider mesh:
				return "mesh collider " + (mesh.sharedMesh == null ? "none" : mesh.sharedMesh.name);
			default:
				return null;
		}
	}
}
