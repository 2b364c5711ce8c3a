// The host's part of Unity: the puzzle prefabs that the scenes place (PlacePrefab), as their prefab files would hold them.
using System.Reflection;
using UnityEngine;

public static class Puzzles
{
	public static void Prefabs()
	{
		Circuit();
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

	static GameObject Asset(string name)
	{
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
