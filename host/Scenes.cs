using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part of a scene load: the Game, Map and AppleWatch scenes are not written, so when one
/// of them loads and holds none of its objects yet, the objects that it holds are created here, with
/// only the components and fields that the game's code looks up.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Fills each scene as it loads from now on.
	/// </summary>
	public static void Register()
	{
		SceneManager.sceneLoaded -= Fill;
		SceneManager.sceneLoaded += Fill;
	}

	private static void Fill(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == "Game" && Object.FindObjectOfType<Puzzle>() == null)
		{
			Game();
		}
		else if (scene.name == "Map" && Object.FindObjectOfType<WorldMapTiler>() == null)
		{
			Map();
		}
		else if (scene.name == "AppleWatch" && Object.FindObjectOfType<AnimalCycle>() == null)
		{
			AppleWatch();
		}
	}

	/// <summary>
	/// The level's grid, its input and effects, the background and the camera that looks at them.
	/// </summary>
	public static void Game()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		new GameObject("BG_Loader");

		GameObject scene = new GameObject("Game");
		Puzzle puzzle = scene.AddComponent<Puzzle>();
		puzzle.introductionHandler = scene.AddComponent<AnimalIntroduction>();
		puzzle.startedRoadblockLines = new List<GridElement>();
		Grid grid = scene.AddComponent<Grid>();
		scene.AddComponent<GridLoader>().gridCreator = grid;
		scene.AddComponent<GridInput>();
		scene.AddComponent<GridSprites>();
		scene.AddComponent<GridEffects>();
		scene.AddComponent<GridPathObjects>();
		scene.AddComponent<Pickups>();
		BackgroundBuilder background = scene.AddComponent<BackgroundBuilder>();
		Set(background, "NormalDarkPoints", new[] { new GameObject("Dark") });
		Set(background, "NormalLightPoints", new[] { new GameObject("Light") });
	}

	/// <summary>
	/// The world map seen from above, its scroller, clouds and quick-scroll arrows.
	/// </summary>
	public static void Map()
	{
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 20, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.orthographicSize = new GameObject("Scroller").AddComponent<WorldScroller>().ScreenBoxHeight / 2;
		CloudBox clouds = new GameObject("Clouds").AddComponent<CloudBox>();
		clouds.cloudPrefabs = new[] { new GameObject("Cloud", typeof(Cloud)) };
		clouds.cam = camera.transform;
		new GameObject("Cloud Wall").AddComponent<CloudWall>();
		WorldMapTiler tiler = new GameObject("World").AddComponent<WorldMapTiler>();
		tiler.decorator = tiler.gameObject.AddComponent<WorldMapDecorator>();
		CenterMapToPosition center = new GameObject("Quick Scroll").AddComponent<CenterMapToPosition>();
		Set(center, "_quickScrollUp", new GameObject("Up"));
		Set(center, "_quickScrollDown", new GameObject("Down"));
	}

	/// <summary>
	/// The watch viewer: the model stand with its two bases, tapped through its collider.
	/// </summary>
	public static void AppleWatch()
	{
		GameObject scene = new GameObject("AppleWatch", typeof(AppleWatchDemo), typeof(BoxCollider));
		scene.AddComponent<WatchAudioCache>().audioClips = new List<AudioClip>();
		AnimalCycle cycle = scene.AddComponent<AnimalCycle>();
		cycle.animalParent = new GameObject("AnimalParent").transform;
		cycle.bases = new[] { new GameObject("Base0"), new GameObject("Base1") };
		cycle.baseMarkers = new[] { new GameObject("Marker0"), new GameObject("Marker1") };
		cycle.baseMarkers[1].transform.localPosition = new Vector3(0, 2, 0);
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>
	/// Sets a serialized field, as a scene holds it.
	/// </summary>
	public static void Set(object target, string name, object value)
	{
		Field(target, name).SetValue(target, value);
	}

	/// <summary>
	/// A serialized field of the object's type or of a type it derives from.
	/// </summary>
	public static FieldInfo Field(object target, string name)
	{
		for (System.Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null)
			{
				return field;
			}
		}
		throw new System.MissingFieldException(target.GetType().Name, name);
	}
}
