// The host's part of Unity: the puzzle prefabs that the scenes place (PlacePrefab), as their prefab files would hold them.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the puzzle prefabs in code so scenes can place them: most roots come from Asset, which
/// deactivates them and registers them under data/ plus the name, while Portal and TargetSparkle
/// are registered active. Make adds each child under its parent at a local position with components
/// named by string, and the puzzle components' fields are then wired to those children.
/// </summary>
public static class Puzzles
{
	public static void Prefabs()
	{
		Circuit();
		Vault();
		RatMaze();
		Portal();
		Asset("Sparks").AddComponent<ParticleSystem>();
		GameObject sparkle = new GameObject("TargetSparkle", true);
		// Unity's Resources has no writable assets table and only loads built assets, so this
		// dictionary exists only in the stub.
		Resources.assets["data/TargetSparkle"] = sparkle;
		sparkle.AddComponent<ParticleRenderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive"));
		sparkle.renderer.sharedMaterial.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.5f));
		sparkle.AddComponent<EllipsoidParticleEmitter>();
		Asset("atlases/puzzles").AddComponent<UIAtlas>();
		GameObject rotors = Asset("Rotors");
		foreach (string rotor in new[] { "rotor_a", "rotor_b" })
		{
			Make(rotor, rotors.transform, new Vector3(rotor == "rotor_a" ? -200f : 200f, 0f, 0f), "MeshRenderer").renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		}
	}

	static void Circuit()
	{
		GameObject root = Asset("CircuitPuzzle");
		GameObject go = Make("CircuitPuzzleGameObject", root.transform, Vector3.zero, "CircuitPuzzle");
		CircuitPuzzle puzzle = go.GetComponent<CircuitPuzzle>();
		puzzle.winScript = "circuit_won";
		puzzle.CompleteEffectPrefab = Make("spark", root.transform, Vector3.zero, "UISprite");
		puzzle.CompleteEffectPrefab.SetActive(false);
		puzzle.towerTrays = new GameObject[3];
		puzzle.buttons = new UIButton[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject tray = Make("tray" + i, go.transform, new Vector3(-300f + 300f * i, 0f, 0f), "UISprite");
			tray.transform.localRotation = Quaternion.Euler(0f, 90f * (i + 1), 0f);
			tray.SetActive(i < 2);
			puzzle.towerTrays[i] = tray;
			GameObject button = Make("rotate" + i, go.transform, new Vector3(-300f + 300f * i, -250f, 0f), "UIButton", "BoxCollider", "RotateButton");
			button.GetComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
			button.GetComponent<UIButton>().isEnabled = false;
			RotateButton rotate = button.GetComponent<RotateButton>();
			rotate.target = tray;
			rotate.rotationAmount = new Vector3(0f, 90f, 0f);
			rotate.duration = 0.5f;
			rotate.puzzle = puzzle;
			puzzle.buttons[i] = button.GetComponent<UIButton>();
		}
	}

	static void Vault()
	{
		GameObject go = Make("VaultPuzzleGameObject", Asset("VaultPuzzle").transform, Vector3.zero, "UIPanel", "VaultPuzzle");
		go.GetComponent<VaultPuzzle>().ScriptID = "vault_open";
		string[] solution = { "moon", "star" };
		for (int i = 0; i < 2; i++)
		{
			GameObject quad = Make("quad" + i, go.transform, new Vector3(-200f + 400f * i, 0f, 0f), "BoxCollider", "VaultQuadButton");
			quad.GetComponent<BoxCollider>().size = new Vector3(150f, 150f, 1f);
			VaultQuadButton button = quad.GetComponent<VaultQuadButton>();
			button.SelectionSprite = Make("selection", quad.transform, Vector3.zero, "UISprite").GetComponent<UISprite>();
			button.SolutionSpriteName = solution[i];
			string[] picks = { "sun", "moon", "star" };
			for (int j = 0; j < 3; j++)
			{
				GameObject pick = Make("pick_" + picks[j], quad.transform, new Vector3(-100f + 100f * j, -150f, 0f), "UISprite", "BoxCollider", "VaultSelectionButton", "TweenScale");
				pick.GetComponent<UISprite>().spriteName = picks[j];
				pick.GetComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
				pick.GetComponent<TweenScale>().duration = 0.25f;
				pick.GetComponent<TweenScale>().enabled = false;
				pick.GetComponent<VaultSelectionButton>().selectionSprite = pick.GetComponent<UISprite>();
				pick.GetComponent<VaultSelectionButton>().mainButton = button;
			}
		}
	}

	static void RatMaze()
	{
		GameObject root = Asset("RatMaze");
		RatMazeControlPoint start = Point(root, "start", new Vector3(-400f, 0f, 0f));
		RatMazeControlPoint gate = Point(root, "gate", new Vector3(0f, 0f, 0f));
		RatMazeControlPoint lever = Point(root, "lever", new Vector3(0f, 200f, 0f));
		RatMazeControlPoint cheese = Point(root, "cheese", new Vector3(400f, 0f, 0f));
		gate.IsGate = true;
		gate.GateObject = Make("door", gate.transform, new Vector3(200f, 0f, 0f), "UISprite", "TweenRotation");
		TweenRotation swing = gate.GateObject.GetComponent<TweenRotation>();
		swing.to = new Vector3(0f, 0f, 90f);
		swing.duration = 0.5f;
		swing.enabled = false;
		start.closedTargets = new[] { Target(RatMazeDirection.RIGHT, gate) };
		gate.closedTargets = new[] { Target(RatMazeDirection.LEFT, start), Target(RatMazeDirection.UP, lever) };
		gate.openTargets = new[] { Target(RatMazeDirection.LEFT, start), Target(RatMazeDirection.UP, lever), Target(RatMazeDirection.RIGHT, cheese) };
		lever.closedTargets = new[] { Target(RatMazeDirection.DOWN, gate) };
		cheese.closedTargets = new[] { Target(RatMazeDirection.LEFT, gate) };
		RatMazeButton button = Make("switch", lever.transform, Vector3.zero, "UISprite", "BoxCollider", "RatMazeButton").GetComponent<RatMazeButton>();
		button.ControlPoint = gate;
		button.OffSprite = "switch_off";
		button.OnSprite = "switch_on";
		button.GetComponent<UISprite>().spriteName = "switch_off";
		RatMazeButton goal = Make("plate", cheese.transform, Vector3.zero, "BoxCollider", "RatMazeButton").GetComponent<RatMazeButton>();
		goal.EndScript = "ratmaze_won";
		foreach (RatMazeButton pad in new[] { button, goal })
		{
			pad.OnTriggerSounds = new AudioClip[0];
			pad.GetComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
			pad.GetComponent<BoxCollider>().isTrigger = true;
		}
		GameObject ratObject = Make("rat", root.transform, start.transform.localPosition, "BoxCollider", "Rigidbody", "RatMazeRat");
		ratObject.GetComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
		RatMazeRat rat = ratObject.GetComponent<RatMazeRat>();
		rat.TargetControlPoint = start;
		rat.MoveSpeed = 400f;
		Make("body", ratObject.transform, Vector3.zero, "UISprite", "UISpriteAnimation");
		string[] arrows = { "up", "down", "left", "right" };
		Vector3[] offsets = { new Vector3(0f, 60f, 0f), new Vector3(0f, -60f, 0f), new Vector3(-60f, 0f, 0f), new Vector3(60f, 0f, 0f) };
		UIButton[] buttons = new UIButton[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject arrow = Make(arrows[i], ratObject.transform, offsets[i], "UISprite", "BoxCollider", "UIButton", "UIButtonMessage");
			arrow.GetComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
			arrow.GetComponent<UIButtonMessage>().target = ratObject;
			arrow.GetComponent<UIButtonMessage>().functionName = char.ToUpper(arrows[i][0]) + arrows[i].Substring(1) + "ArrowClicked";
			buttons[i] = arrow.GetComponent<UIButton>();
		}
		rat.UpArrowButton = buttons[0];
		rat.DownArrowButton = buttons[1];
		rat.LeftArrowButton = buttons[2];
		rat.RightArrowButton = buttons[3];
	}

	static RatMazeControlPoint Point(GameObject root, string name, Vector3 position)
	{
		RatMazeControlPoint point = Make(name, root.transform, position, "RatMazeControlPoint").GetComponent<RatMazeControlPoint>();
		point.openTargets = new RatMazeTargetControlPoint[0];
		point.closedTargets = new RatMazeTargetControlPoint[0];
		return point;
	}

	static RatMazeTargetControlPoint Target(RatMazeDirection direction, RatMazeControlPoint point)
	{
		RatMazeTargetControlPoint target = new RatMazeTargetControlPoint();
		target.Direction = direction;
		target.ControlPoint = point;
		return target;
	}

	static void Portal()
	{
		GameObject root = new GameObject("Portal", true);
		Resources.assets["data/Portal"] = root;
		Animation animation = root.AddComponent<Animation>();
		animation.AddClip(Clip("PortalGrow", 0f, 1f, 1f), "PortalGrow");
		animation.AddClip(Clip("PortalBurst", 1f, 2f, 0.5f), "PortalBurst");
		AnimationEvent hide = new AnimationEvent();
		hide.functionName = "SetInactive";
		hide.time = 0.02f;
		animation["PortalGrow"].clip.AddEvent(hide);
		root.AddComponent<SetGameobjectActive>();
		Make("polySurface1", root.transform, Vector3.zero, "MeshRenderer");
		Resources.assets["Materials/Portal_Distortion"] = new Material(Shader.Find("Diffuse"));
	}

	static AnimationClip Clip(string name, float from, float to, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		foreach (string axis in new[] { "x", "y", "z" })
		{
			AnimationCurve curve = new AnimationCurve();
			curve.AddKey(new Keyframe(0f, from, 0f, 0f));
			curve.AddKey(new Keyframe(length, to, 0f, 0f));
			clip.SetCurve("", typeof(Transform), "localScale." + axis, curve);
		}
		return clip;
	}

	static GameObject Asset(string name)
	{
		// Unity's GameObject constructors take a name and optional component types, not a bool, so
		// this overload exists only in the stub.
		GameObject root = new GameObject(name, true);
		root.SetActive(false);
		Resources.assets["data/" + name] = root;
		return root;
	}

	static GameObject Make(string name, Transform parent, Vector3 position, params string[] components)
	{
		GameObject go = new GameObject(name, true);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		foreach (string component in components)
		{
			go.AddComponent(component);
		}
		return go;
	}
}
