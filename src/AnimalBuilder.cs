/*
 * Builds an animal's visible model from asset-library data. SpawnAnimal instantiates the mesh
 * under this object and swaps each renderer's material for one named after animalTextureName. It
 * then attaches extra prefabs to child transforms whose names match. Extras that carry an
 * AnimalSpecialBehaviour are subscribed to this builder's four events, which the On...Behaviour
 * methods raise, so callers reach those extras only through the builder.
 */
using UnityEngine;

public class AnimalBuilder : MonoBehaviour
{
	#region Extra Data Structures
	/// <summary>
	/// Handlers come from extras attached in SpawnAnimal, one set per extra for every SpawnAnimal
	/// call that attaches it.
	/// </summary>
	public event AnimalEvent onHome;
	public event AnimalEvent onIdle;
	public event AnimalEvent onRun;
	public event AnimalEvent onResetPosition;
	#endregion

	#region Variables

	public string animalMeshName;
	public bool autoSpawn = false;
	public int customYRotation = 0;
	/// <summary>
	/// Base of the material names loaded in SpawnAnimal: a value of Cat loads Material_Cat, and
	/// Material_Cat_Whiskers for renderers whose current material name contains Whiskers or
	/// whiskers.
	/// </summary>
	public string animalTextureName;
	public int id;
	public string name;
	public int spritePackageId;
	public float speed;
	public string foodSpritePath;
	public string homeSprite;

	public GameObject[] animalExtras;
	/// <summary>
	/// Parallel to animalExtras by index. In bestiary spawns, animalExtras[j] supplies the name to
	/// search for, but animalBestiaryExtras[j] is what gets instantiated.
	/// </summary>
	public GameObject[] animalBestiaryExtras;

	public bool adjustStartRotation = false;

	public float[] rightRot = { 0.0f, 140.0f, 0.0f };
	public float[] leftRot = { 0.0f, 220.0f, 0.0f };
	public float[] upRot = { 320.0f, 0.0f, 0.0f };
	public float[] downRot = { 40.0f, 180.0f, 0.0f };

	public float watchScale = 1;

	public float bestiaryScale = 1;
	public Vector3 bestiaryPosOffset = Vector3.zero;
	public Vector3 bestiaryRotOffset = Vector3.zero;

	#endregion

	#region Methods

	void Start()
	{
		if (autoSpawn)
		{
			SpawnAnimal();
		}
	}

	public GameObject SpawnAnimal(bool isBestiary = false)
	{
		// The swap overwrites both name fields, so later spawns from this builder keep the
		// Christmas assets. It only happens when that bundle exists.
		if(animalMeshName == "Goblin" && ThemeMediator.Current == ThemeMediator.Theme.Christmas && ParseModule.AssetLibrary.BundleExists("animalskin_goblin_christmas"))
        {
			animalMeshName = "Goblin_Christmas";
			animalTextureName = "Goblin_Christmas";
        }

		GameObject mesh = GameObject.Instantiate(

		ParseModule.AssetLibrary.Load<GameObject>(animalMeshName)
		, Vector3.zero, new Quaternion(0, 180, 0, 0));
		// set it as child of animal
		mesh.transform.parent = gameObject.transform;
		// Resetting local position, yaw and scale after parenting puts the mesh exactly on this
		// object, whatever pose Instantiate was given.
		mesh.transform.localPosition = Vector3.zero;
		mesh.transform.localRotation = Quaternion.Euler(0, customYRotation, 0);
		mesh.transform.localScale = new Vector3(1, 1, 1);

		// Setup materials
		SkinnedMeshRenderer[] rend = mesh.GetComponentsInChildren<SkinnedMeshRenderer>();

		for (int i = 0; i < rend.Length; i++)
		{
			//for every rendered material, if it's not a whiskers material, then get the material from the material librarys
			if (!rend[i].material.name.Contains("Whiskers") && !rend[i].material.name.Contains("whiskers"))
			{
				rend[i].material = ParseModule.AssetLibrary.Load<Material>("Material_" + animalTextureName);
			}
			//if it does have the whiskers terminology, then grab the whiskers material instead
			else if (rend[i].material.name.Contains("Whiskers") || rend[i].material.name.Contains("whiskers"))
			{
				rend[i].material = ParseModule.AssetLibrary.Load<Material>("Material_" + animalTextureName + "_Whiskers");
			}
		}


		MeshRenderer[] rend2 = mesh.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < rend2.Length; i++)
		{
			if (!rend2[i].material.name.Contains("Whiskers") && !rend2[i].material.name.Contains("whiskers"))
			{
				rend2[i].material = ParseModule.AssetLibrary.Load<Material>("Material_" + animalTextureName);
			}
			else if (rend2[i].material.name.Contains("Whiskers") || rend2[i].material.name.Contains("whiskers"))
			{
				rend2[i].material = ParseModule.AssetLibrary.Load<Material>("Material_" + animalTextureName + "_Whiskers");
			}
		}

		if (isBestiary)
		{
			for (int j = 0; j < animalExtras.Length; j++)
			{
				Transform target = null;

				// The search restarts for each extra and keeps the last matching transform in
				// GetComponentsInChildren order. An extra with no match is skipped.
				Transform[] transforms = mesh.GetComponentsInChildren<Transform>();
				for (int k = 0; k < transforms.Length; k++)
				{
					if (transforms[k].gameObject.name == animalExtras[j].name)
					{
						target = transforms[k];
					}
				}
				if (target != null)
				{
					GameObject extra = GameObject.Instantiate(animalBestiaryExtras[j], Vector3.zero, Quaternion.identity);

					if (extra)
					{
						extra.transform.parent = target;
						extra.transform.localPosition = Vector3.zero;
						extra.transform.localRotation = Quaternion.identity;
						extra.transform.localScale = new Vector3(1, 1, 1);

						AnimalSpecialBehaviour behaviour = extra.GetComponent<AnimalSpecialBehaviour>();
						if (behaviour)
						{
							// Each SpawnAnimal call adds a further set of subscriptions for the
							// extras it attaches.
							onHome += behaviour.OnHome;
							onIdle += behaviour.OnIdle;
							onRun += behaviour.OnRun;
							onResetPosition += behaviour.OnResetPosition;
						}
					}
				}
			}
		}
		else
		{
			for (int j = 0; j < animalExtras.Length; j++)
			{
				Transform target = null;

				Transform[] transforms = mesh.GetComponentsInChildren<Transform>();
				for (int k = 0; k < transforms.Length; k++)
				{
					if (transforms[k].gameObject.name == animalExtras[j].name)
					{
						target = transforms[k];
					}
				}
				if(target != null)
				{
					GameObject extra = GameObject.Instantiate(animalExtras[j], Vector3.zero, Quaternion.identity);

					if (extra)
					{
						extra.transform.parent = target;
						extra.transform.localPosition = Vector3.zero;
						extra.transform.localRotation = Quaternion.identity;
						extra.transform.localScale = new Vector3(1, 1, 1);

						AnimalSpecialBehaviour behaviour = extra.GetComponent<AnimalSpecialBehaviour>();
						if (behaviour)
						{
							onHome += behaviour.OnHome;
							onIdle += behaviour.OnIdle;
							onRun += behaviour.OnRun;
							onResetPosition += behaviour.OnResetPosition;
						}
					}
				}
			}
		}
		return mesh;
	}

	public GameObject SpawnBestiaryAnimal()
	{
		GameObject animal = SpawnAnimal(true);

		// These replace the identity local pose SpawnAnimal set, so bestiaryScale 2 doubles the
		// model on every axis relative to this object.
		animal.transform.localPosition = bestiaryPosOffset;
		animal.transform.localEulerAngles = bestiaryRotOffset;
		animal.transform.localScale = new Vector3(bestiaryScale, bestiaryScale, bestiaryScale);

		return animal;
	}

	public void OnHomeBehaviour()
	{
		// Raising an event with no subscribers would throw NullReferenceException. With no extras
		// attached, these methods do nothing.
		if (onHome != null)
			onHome();
	}

	public void OnIdleBehaviour()
	{
		if (onIdle != null)
			onIdle();
	}

	public void OnRunBehaviour()
	{
		if (onRun != null)
			onRun();
	}

	public void OnResetPositionBehaviour()
	{
		if (onResetPosition != null)
			onResetPosition();
	}

    public Animal GetAnimal()
    {
        // Builds a fresh Animal on each call. Mesh and texture names and the extras are not part
        // of it.
        return new Animal
        {
            id = id,
            name = name,
            spritePackageId = spritePackageId,
            speed = speed,
            foodSpritePath = foodSpritePath,
            homeSprite = homeSprite,
            rightRot = rightRot,
            leftRot = leftRot,
            upRot = upRot,
            downRot = downRot,
            watchScale = watchScale
        };
    }

	#region Extra Data Structures
	public delegate void AnimalEvent();

	#endregion
	#endregion
}
