// The host's part of Unity: the objects that the game's boot scene and its UI prefabs would hold.
using System;
using System.Reflection;
using UnityEngine;

public static class Boot
{
	static readonly string[][] windows =
	{
		new[] { "full_screen_darkener", "Gui", "UISprite" },
		new[] { "gameplay", "Gui_Gameplay" },
		new[] { "cursor", "Gui_Cursor", "UISprite" },
		new[] { "dragger", "Gui_Dragger" },
		new[] { "subscene_panel", "Gui_SubScene" },
		new[] { "scene_loader", "Gui_SceneLoading", "UIPanel" },
		new[] { "save_screen", "Gui_SaveScreen", "UIPanel" },
		new[] { "note", "GuiWindow" },
		new[] { "HintOrigin", "Gui" },
		new[] { "InGameConsole", "InGameConsole" },
		new[] { "inventory", "Gui_InventoryBar" },
		new[] { "help_box", "Gui_HelpBox" },
		new[] { "dialogue_box", "Gui_DialogueBox" },
		new[] { "rhog_bar", "Gui_RHogBar" },
		new[] { "map", "Gui_MapScreen" },
		new[] { "scene_transition", "Gui_SceneTransition" },
	};

	static GameObject atlas;

	public static void Start()
	{
		int gui = LayerMask.NameToLayer("GUI");
		atlas = Make("Atlas", null, "UIAtlas");

		GameObject gameManager = Make("Game Manager", null, "UIRoot", "Main", "CameraGestures");
		GameObject gameCamera = Make("Camera", gameManager.transform, "Camera", "UICamera");
		gameCamera.tag = "MainCamera";
		Lens(gameCamera.camera, 0f, ~(1 << gui));
		Make("MainScene", gameManager.transform).transform.localPosition = new Vector3(-640f, 400f, 0f);

		GameObject uiManager = Make("UIManager", null, "UIRoot", "GUIController");
		GameObject uiCamera = Make("Camera", uiManager.transform, "Camera", "UICamera");
		Lens(uiCamera.camera, 1f, 1 << gui);
		foreach (string[] window in windows)
		{
			if (Host.FindType(window[1]) != null)
			{
				GameObject go = Make(window[0], uiCamera.transform, window[1]);
				for (int i = 2; i < window.Length; i++)
				{
					go.AddComponent(window[i]);
				}
				Set(go.GetComponent(window[1]), "id", window[0]);
				Fill(go, 2);
			}
		}
		foreach (Transform t in uiManager.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.layer = gui;
		}

		GameObject loader = new GameObject("Boot");
		Component bootLoader = loader.AddComponent("myBootLoader");
		Set(bootLoader, "guiManagerPrefab", gameManager);
		Set(bootLoader, "GUIManager", uiManager);
		GameObject parse = new GameObject("Parse");
		parse.SetActive(false);
		Component parseInit = parse.AddComponent("Parse.ParseInitializeBehaviour");
		Component levelManager = new GameObject("LevelManager").AddComponent("myLevelManager");
		Set(levelManager, "parseInitScript", parseInit);
	}

	static void Lens(Camera camera, float depth, int mask)
	{
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		camera.nearClipPlane = -10f;
		camera.farClipPlane = 10f;
		camera.depth = depth;
		camera.cullingMask = mask;
		camera.GetComponent<UICamera>().eventReceiverMask = mask;
	}

	static GameObject Make(string name, Transform parent, params string[] components)
	{
		GameObject go = new GameObject(name, true);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		foreach (string component in components)
		{
			go.AddComponent(component);
		}
		return go;
	}

	static void Set(object target, string field, object value)
	{
		FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (info != null)
		{
			info.SetValue(target, value);
		}
	}

	static void Fill(GameObject window, int depth)
	{
		foreach (Component c in window.GetComponents(typeof(MonoBehaviour)))
		{
			for (Type t = c.GetType(); t != null && t.Assembly.GetName().Name == "Assembly-CSharp"; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) != null)
					{
						continue;
					}
					if (f.FieldType == typeof(UIAtlas))
					{
						f.SetValue(c, atlas.GetComponent<UIAtlas>());
					}
					else if (f.FieldType == typeof(GameObject))
					{
						f.SetValue(c, Make(f.Name, window.transform));
					}
					else if (depth > 0 && typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType != typeof(Camera))
					{
						GameObject child = Make(f.Name, window.transform, f.FieldType.Name);
						f.SetValue(c, child.GetComponent(f.FieldType));
						Fill(child, depth - 1);
					}
				}
			}
		}
	}
}
