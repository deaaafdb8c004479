using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the empty tiles that the grid dispenses into the level's start tiles, homes, food, bridges
/// and blocked tiles. Each new node takes over the tile's sprite, position and grid position.
/// </summary>
public class GridNodeInitialiser
{
	public static readonly GridNodeInitialiser Instance = new GridNodeInitialiser();

	private static void TakeOver(GridElement element, IGridElement node, int spriteId)
	{
		node.Sprite = element.node.Sprite;
		node.SpritePos = element.node.SpritePos;
		node.GridPosition = element.node.GridPosition;
		node.SpriteId = spriteId;
	}

	// The start tile of line id, where its animal waits.
	public void AddPoint(int id, GridElement element, GridStartElement node, int spriteId)
	{
		TakeOver(element, node, spriteId);
		node.Init();
		node.LineIds[0] = id;
		node.Sprite.sprite = GridSprites.Instance.GetSprite(spriteId, SpriteDefinitions.SpriteTypes.Source);
		element.node = node;
		GridPathObjects.Instance.AddStartPoint(id, element, spriteId);
	}

	// Food of line id on its path.
	public void AddCollectionPoint(int id, GridElement element, GridCollectionElement node, int spriteId)
	{
		TakeOver(element, node, spriteId);
		node.Collider = element.GetComponent<BoxCollider>();
		node.Init();
		node.OwnerLineId = id;
		element.node = node;

		SpriteRenderer food = new GameObject("Food").AddComponent<SpriteRenderer>();
		food.transform.parent = element.transform;
		food.transform.localPosition = new Vector3(0, 0, -0.1f);
		food.sprite = ParseModule.AssetLibrary.Load<Sprite>(PathMediator.ReturnAnimalByID(spriteId).foodSpritePath);
	}

	// The home of line id; its animal only goes in once the given food has been collected.
	public void AddEndElement(int id, GridElement element, GridEndElement node, List<GridElement> requiredPoints, int spriteId)
	{
		TakeOver(element, node, spriteId);
		node.homePoint = NewHomePoint(element);
		node.RequiredCompletedPoints = requiredPoints;
		node.Init();
		node.LineIds[0] = id;
		node.Sprite.sprite = GridSprites.Instance.GetSprite(spriteId, SpriteDefinitions.SpriteTypes.End);
		element.node = node;
	}

	// A home shared by the lines firstId and secondId.
	public void AddMultiEndPoint(GridElement element, int firstId, int secondId, int spriteId)
	{
		GridMultiEndElement node = new GridMultiEndElement();
		TakeOver(element, node, spriteId);
		node.homePoint = NewHomePoint(element);
		node.Init();
		node.LineIds[0] = firstId;
		node.LineIds[1] = secondId;
		node.UpdateGraphic();
		element.node = node;
	}

	public void AddBridgePoint(GridElement element)
	{
		GridBridgeElement node = new GridBridgeElement();
		TakeOver(element, node, -1);
		node.Init();
		element.node = node;
	}

	// A tile on no line.
	public void AddBlankPoint(GridElement element)
	{
		GridBlockedElement node = new GridBlockedElement();
		TakeOver(element, node, -1);
		node.Init();
		element.node = node;
	}

	private static SpriteRenderer NewHomePoint(GridElement element)
	{
		SpriteRenderer home = new GameObject("Home").AddComponent<SpriteRenderer>();
		home.transform.parent = element.transform;
		home.transform.localPosition = new Vector3(0, 0, -0.1f);
		return home;
	}
}
