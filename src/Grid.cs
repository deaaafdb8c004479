using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ads;
using static Ads.AdVendor;
using UserInterface.System;

// Holds the state of the grid and provides various grid utilities
public class Grid : MonoBehaviour {

	// Blank tile sprite
	[SerializeField]
	public Sprite blankSprite;

	// Tile size for grid elements
	[SerializeField]
	private Vector2 _defaultTileSize = new Vector2(0.5f, 0.5f);

	// GridFrame if attached
	[SerializeField]
	private GameObject _gridFrame;

	// Despite not making this static, Puzzle breaks unless this is really static
	private static GridElement[] _gridElements = null;

	// Camera state
	private float _startCamSize;
	private Vector3 _startCamPos;
	private float _originalOrthSize;
	private Transform _bgLoad;

	// Current state of the game (used for properly positioning grids on screen orientation changes)
	private GameState _gameState;

	// Grid elements & Size
	private static IntVector2 _gridSize;

	// Initialized
	private static bool _initialized;

	//Ad pixel percentage
	private static float _adPixelPercentage;

	//Adjusted cam position
	private Vector3 _adjustedCamPos;

	// Grid size property
	public static IntVector2 GridSize {
		get { return (_gridSize); }
	}

	// Screen percentage the ad's occupy
	public static float AdPixelPercentage {
		get { return (_adPixelPercentage); }
		set { _adPixelPercentage = value; }
	}
	
	// Initialize grid scene object
	public void Init(int x, int y) {
		Init (new IntVector2(x,y));
	}

	// Used by puzzle editor
	public GridElement[] CreateEditorGrid(int x, int y) {
		return Init (new IntVector2(x,y));
	}

	// Initialize grid system
	public GridElement[] Init(IntVector2 gridSize) {
		// Each Init adds these handlers again, so repeated Init calls on one object fire the
		// camera resize once per subscription; OnDestroy removes only one of each.
		ResolutionDetector.ResolutionChanged += ChangeOrientationEvent;

		// Set grid position
		transform.position = new Vector3(-gridSize.x/2f * _defaultTileSize.x, gridSize.y/2f * _defaultTileSize.y);
		_gameState = StateMachine.State as GameState;
		
		if(_gameState != null) {
			_bgLoad = GameObject.Find("BG_Loader").transform;
		}
		
		Ads.AdVendor.Banner.onBannerDisplayChanged += UpdateCameraSize;
		_startCamPos = Camera.main.transform.position;
		_startCamSize = Camera.main.orthographicSize;
		_adjustedCamPos = _startCamPos;
		// The sizing runs a frame later as a coroutine, so the camera values read here are those
		// from before any resize.
		SetCameraSize(gridSize);
		// Create grid elements
		_gridSize = gridSize;
		// The array is row-major, x columns by y rows, so index = y * width + x; a 6x4 grid holds
		// 24 elements and (2,3) sits at 3 * 6 + 2 = 20.
		_gridElements = new GridElement[gridSize.x*gridSize.y];
		Spawn();
		_initialized = true;
		
		return _gridElements;
	}

	// Percentage of the screen the puzzle occupies adjusted to resolution type
	private IEnumerator SetCamSize (IntVector2 gridSize) {
		// Waits one frame before measuring, so the screen size read below reflects the frame after
		// the orientation or banner change.
		yield return null;

		// Reset camera data
		Camera.main.orthographicSize = _startCamSize;
		float screenWorldWidth = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - 
			Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		float screenWorldHeight = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y - 
			Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
		
		// Adjust down the camera to account for ad banner height
		if(AdPixelPercentage > 0) {
			// The downward camera shift grows with the banner share, so a banner taking 10 of the
			// screen percentage moves the camera down 0.5 world units.
			float moveAmnt = AdPixelPercentage / 20 ;
			_adjustedCamPos = new Vector3(_startCamPos.x, 
			                              _startCamPos.y - moveAmnt,
			                              _startCamPos.z);
			Camera.main.transform.position = _adjustedCamPos;
		}

		// Obtain relative size
		float spacing;
		float relativeSize;
		if(AdPixelPercentage > 0) {
			// If aspect ratio above 4:3 then do not account for ad spacing widthwise
			if(CheckAspect()) {
				// The margin grows with the banner share, so at 10 percent the height margin is
				// 2.4 + 0.24 = 2.64 world units.
				float percent = AdPixelPercentage / 100 ;
				spacing = 2.4f + (2.4f * percent);
				// Wide screens fit by grid height, taller screens by grid width, so the grid plus
				// margin fills the screen along the limiting axis.
				relativeSize = (((gridSize.y * _defaultTileSize.y) + spacing) / screenWorldHeight);
			}
			else {
				float percent = AdPixelPercentage / 100 ;
				spacing = .5f + (.5f * percent);
				relativeSize = (((gridSize.x * _defaultTileSize.x) + spacing) / screenWorldWidth);
			}
		}
		else {
			if(CheckAspect()) {
				spacing = 2.2f;
				relativeSize = (((gridSize.y * _defaultTileSize.y) + spacing) / screenWorldHeight);
			}
			else {
				spacing = .38f;
				relativeSize = (((gridSize.x * _defaultTileSize.x) + spacing) / screenWorldWidth);
			}
		}

		// The ratio scales the view so the content exactly fills the axis; a 3-unit grid plus 2.2
		// margin on a 10-unit-tall view gives 0.52.
		Camera.main.orthographicSize *= relativeSize;
		// Kept so landscape can shrink from it and portrait can restore it without drift across
		// orientation changes.
		_originalOrthSize = Camera.main.orthographicSize;

		// Scale is 1 at 5 columns and rises 0.205 per extra column, so 7 columns gives 1.41; fewer
		// than 5 shrinks below 1.
		float frameScale = 1 + ((gridSize.x - 5) * .205f);

		if(GridInput.Instance) {
			GridInput.Instance.gridCursor.AdjustSize(frameScale * .6f);
		}
		if(_gridFrame) {
			_gridFrame.transform.localScale = new Vector3(frameScale, frameScale, 1);
		}

		// Seperate out because we may need to run other actions on start
		SizeLandscape(ResolutionDetector.IsPortrait());
	}

	// Initial scene setup (exposing coroutine)
	public void SetCameraSize(IntVector2 gridSize) {
		StartCoroutine(SetCamSize(gridSize));
	}

	// Orientation change handler
	private void ChangeOrientationEvent(IntVector2 res, bool portrait) {
		// Void introduction
		if(Puzzle.Instance != null) Puzzle.Instance.introductionHandler.VoidIntroduction();
		
		SetCameraSize(_gridSize);
	}

	// Update the grid's camera size
	private void UpdateCameraSize(bool show, float screenPercentage) {
		SetCameraSize(_gridSize);
	}
	
	// Change the camera size in portrait or landscape mode
	private void SizeLandscape(bool portrait) {
		float viewRaise = .35f;
		// Without a game state (such as in the editor) only the size is set; position is left as
		// the ad shift put it.
		if(_gameState == null) {
			return;
		}
		
		if(_gameState.IsRoadblock()) {
			if(portrait) {
				Camera.main.transform.position = _adjustedCamPos;
				if(_bgLoad) {
					_bgLoad.transform.position = new Vector3(_adjustedCamPos.x,
					                                         _adjustedCamPos.y, _bgLoad.transform.position.z);
				}
			}
			else {
				Camera.main.transform.position = new Vector3(_adjustedCamPos.x, .25f,
				                                             _adjustedCamPos.z);
				if(_bgLoad) {
					_bgLoad.transform.position = new Vector3(_adjustedCamPos.x, 
					                                         .25f, _bgLoad.transform.position.z);
				}
			}
			/// Has to be set because it is hard coded to the size for landscape
			Puzzle.Instance.backgroundResolutionCheck = false;
			return;
		}
		
		if(portrait) {
			// We need to reset the orthographic size in case we switched to landscape
			Camera.main.orthographicSize = _originalOrthSize;
			Camera.main.transform.position = _adjustedCamPos;
			if(_bgLoad) {
				_bgLoad.transform.position = new Vector3(_adjustedCamPos.x, _adjustedCamPos.y, _bgLoad.transform.position.z);
			}
		}
		// Landscape
		else {
			// Landscape zooms in 0.35 from the portrait size and raises the view, by 0.2 for grids
			// of 5 columns or fewer and 0.35 otherwise.
			Camera.main.orthographicSize = _originalOrthSize - .35f;
			if( _gridSize.x <= 5)
				viewRaise = .2f;
			
			Camera.main.transform.position = new Vector3(_adjustedCamPos.x, 
			                                             _adjustedCamPos.y + viewRaise,
			                                             _adjustedCamPos.z);
			if(_bgLoad) {
				_bgLoad.transform.position = new Vector3(_adjustedCamPos.x, 
				                                         _adjustedCamPos.y + viewRaise, _bgLoad.transform.position.z);
			}
		}
		/// Has to be set because it is hard coded to the size for landscape
		Puzzle.Instance.backgroundResolutionCheck = false;
	}

	// Check screen aspect ratios. If aspect ratio is over 4:3 then return true
	// This is to insure the puzzle isn't visualized too far apart
	private bool CheckAspect() {
		float y = Screen.height;
		float x = Screen.width;
		
		//Since the resize isn't based off the number of x tiles, this is mainly hard coded for aspect issues
		if(y/x < 1.34f) {
			return true;
		}
		return false;
	}

	// Spawn grid node GameObjects
	private void Spawn() {
		for(int i=0; i < _gridElements.Length; i++) {
			// Get grid position
			IntVector2 gridPosition = new IntVector2(i % _gridSize.x, Mathf.FloorToInt(i / _gridSize.x));
			
			// Place node
			_gridElements[i] = GridElement.Dispense(blankSprite, _defaultTileSize, gridPosition);
			// Tiles are parented to the grid so their local positions below are relative to its
			// top-left origin.
			_gridElements[i].node.SpritePos.parent = transform;
		}
		// Position nodes
		Layout();
	}
	
	// Orders and positions grid nodes
	private void Layout() {
		// Tile position half size
		Vector2 halfSize = _defaultTileSize * 0.5f;
		
		for(int i=0; i < _gridElements.Length; i++) {
			// Get grid position
			IntVector2 gridPosition = new IntVector2(i % _gridSize.x, Mathf.FloorToInt(i / _gridSize.x));
			
			// Set name
			_gridElements[i].node.SpritePos.name = string.Format("Tile_{0}-{1}", gridPosition.x, gridPosition.y);
			
			// Set local position
			_gridElements[i].node.SpritePos.localPosition = 
				new Vector3(halfSize.x + gridPosition.x*_defaultTileSize.x, -halfSize.y - gridPosition.y*_defaultTileSize.y);
		}
	}

	// Obtain grid element
	public static GridElement Get(int x, int y) {
		return (Get(new IntVector2(x,y)));
	}
	
	// Obtain grid element from vector 2
	public static GridElement Get(IntVector2 gridPos) {
		if(!_initialized) {
			Debug.LogError ("Attempting to use grid previous to grid init!");
			return null;
		}
		// Only the upper bounds are checked; negative coordinates reach the array index directly.
		if(gridPos.x >= _gridSize.x || gridPos.y >= _gridSize.y) {
			Debug.LogWarning(string.Format("Attempting to access invalid grid position! ({0})", gridPos));
			return (null);
		}
		return (_gridElements[(_gridSize.x * gridPos.y) + gridPos.x]);
	}

	// Destroy
	private void OnDestroy() {
		ResolutionDetector.ResolutionChanged -= ChangeOrientationEvent;
		Ads.AdVendor.Banner.onBannerDisplayChanged -= UpdateCameraSize;
	}
}

// The behavior class for an empty element. Creates inbetween tiles of two seperate tiles connected to each other
public class GridEmptyElement : IGridElement {
	
	// Position types to get the appropriate connection sprites
	public enum TilePosition {
		Above,
		Below,
		Right,
		Left
	}

	// Renderer that displays the tile's sprite
	public SpriteRenderer Sprite {
		get;
		set;
	}

	// Returns the position of the sprite
	public Transform SpritePos {
		get;
		set;
	}

	// Returns the position of the current grid element
	public IntVector2 GridPosition {
		get;
		set;
	}

	// Returns the input for the gridelement (The only case it would return more then one entry is if the node is a bridge)
	public List<GridElement> TileInputs {
		get;
		set;
	}

	// Returns the output for the gridelement (The only case it would return more then one entry is if the node is a bridge)
	public List<GridElement> TileOutputs {
		get;
		set;
	}

	// Returns the identifier for which sprite state the node is in
	public string BackgroundIdentifier {
		get;
		set;
	}

	// Returns the color of the current node (color represents the sprite image color type)
	public int SpriteId {
		get;
		set;
	}

	// Returns if the node is complete
	public bool CompletedElement {
		get;
		set;
	}

	// Line client ids
	public List<int> LineIds {
		get;
		set;
	}

	// Grid container collider
	public BoxCollider Collider {
		get;
		set;
	}

	// Used for all initialization related to a grid element
	public void Init() {
		TileInputs = new List <GridElement>();
		// Each list starts with one null slot so index 0 always exists; the node's state is read
		// and written through that slot.
		TileInputs.Add(null);
		TileOutputs = new List <GridElement>();
		TileOutputs.Add(null);
		LineIds = new List <int>();
		// -1 marks a tile not yet on any line.
		LineIds.Add(-1);
		BackgroundIdentifier = "Normal";
	}
	
	// Verifies if the collider should be checked for this element
	public bool VerifyPointCompletion() {
		return true;
	}
	
	// Returns true if all data exiting this tile should be removed
	public bool LeftTileLogic(GridElement element) {
		return false;
	}
	
	// Combination of reset logic
	public bool CheckSourcePointReset(GridElement element) {
		return true;
	}
	
	// Allow the puzzle to fade based on tile behavior
	public bool AllowAlphaFade() {
		return true;
	}

	// Check if the selected node's connections are valid
	public bool CheckValidInput(GridElement element) {
		GridElement directionalElement = null;
		// Check node to the right
		if (Grid.GridSize.x > GridPosition.x + 1)
		{
			// The neighbour is dereferenced directly, which relies on Get returning an element for
			// every in-range position.
			directionalElement = Grid.Get(GridPosition.x + 1, GridPosition.y );
			if( directionalElement.node.GetType() == typeof( GridBridgeElement ) 
			    && TileInputs[0] != null )
			{
				return false;
			}
			else if( directionalElement.node.GetTileOutput(null) != null 
			        && TileInputs[0] != null)
			{
				return false;
			}
		}
		// Check node to the left
		if (GridPosition.x - 1 >= 0)
		{
			directionalElement = Grid.Get(GridPosition.x - 1, GridPosition.y );
			if( directionalElement.node.GetType() == typeof( GridBridgeElement ) 
			   && TileInputs[0] != null )
			{
				return false;
			}
			else if( directionalElement.node.GetTileOutput(null) != null 
			        && TileInputs[0] != null)
			{
				return false;
			}
		}
		// Check node to the top
		if (Grid.GridSize.y > GridPosition.y + 1)
		{
			directionalElement = Grid.Get(GridPosition.x, GridPosition.y + 1);
			if( directionalElement.node.GetType() == typeof( GridBridgeElement ) 
			   && TileInputs[0] != null ) {
				return false;
			}
			else if( directionalElement.node.GetTileOutput(null) != null 
			        && TileInputs[0] != null) {
				return false;
			}
		}
		// Check node to the bottom
		if (GridPosition.y - 1 >= 0)
		{
			directionalElement = Grid.Get(GridPosition.x, GridPosition.y - 1);
			if( directionalElement.node.GetType() == typeof( GridBridgeElement ) 
			   && TileInputs[0] != null ) {
				return false;
			}
			else if( directionalElement.node.GetTileOutput(null) != null 
			        && TileInputs[0] != null)
			{
				return false;
			}
		}
		return true;
	}
	
	// Continue move logic
	public bool ContinueMoveCompletion() {
		if(TileInputs[0] == null)
			return true;
		return false;
	}
	
	// Determines if we should keep checking polling
	public bool CheckContinuePolling(GridElement element) {
		if( TileInputs[0] != null && LineIds[0] == GridInput.Instance.activeLineId) {
			GridInput.Instance.delayRestart = false;
		}
		return false;
	}
	
	// Determine if we should reset the element
	public bool CheckSelfCollision(GridElement element) {
		if( TileInputs[0] != null && TileOutputs[0] != null 
		   && element.node.GetCurrentLineID() == LineIds[0] )
			return true;
		return false;
	}
	
	// Determine if we are other colliding with other strands
	public bool CheckOtherCollision(GridElement element) {
		if( TileInputs[0] != null // If there is an input
		   && element.node.GetCurrentLineID() != LineIds[0] ) // If the id of the tile isn't the same as the current active id
			return true;
		return false;
	}
	
	// Called to reset the current tile
	public void ResetElement() {
		TileInputs[0] = null;
		TileOutputs[0] = null;
		Sprite.sprite = null;
		CompletedElement = false;
		Collider.size = new Vector3(0.5f, 0.5f, 0.5f);
	}

	// Called before entering a tile or before next tile is null
	public void BacktrackElement(GridElement element) {
		ResetElement();
	}
	
	// Continue the backtracking process
	public bool CheckBacktrackContinuation() {
		if(TileInputs[0] == null)
			return false;
		return true;
	}
	
	// Called when entering the input tile assignment
	public void EnterElement (GridElement element) {

		SpriteId = GridInput.Instance.activeSpriteId;
		LineIds[0] = element.node.GetCurrentLineID();
		TileInputs[0] = element;
		UpdateProgressGraphic();
	}
	
	// Called when entering the output tile
	public void ExitElement (GridElement element, GridElement lastElement) {
		TileOutputs[0] = element;
		// The next tile's input is set to the last tile, linking the path forward from this one.
		element.node.SetInput(lastElement);
		CompletedElement = true;
		UpdateGraphic();
		// A completed tile gets a smaller collider than the 0.5 used when reset or in progress.
		Collider.size = new Vector3(0.35f, 0.35f, 0.35f);
	}
	
	// Update graphics on a directional path entry/exit combination
	public void UpdateGraphic() {
		if(TileInputs[0] == null || TileOutputs[0] == null)
			return;
		Sprite newSprite = new Sprite();
		TilePosition inputPosition = GetTilePosition(GridPosition, TileInputs[0].node.GridPosition);
		TilePosition outputPosition = GetTilePosition(GridPosition, TileOutputs[0].node.GridPosition);
		if( (inputPosition == TilePosition.Left && outputPosition == TilePosition.Right) 
		   || (inputPosition == TilePosition.Right && outputPosition == TilePosition.Left) ) {
			newSprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.Horizontal);
		}
		else if( (inputPosition == TilePosition.Above && outputPosition == TilePosition.Below) 
		        || (inputPosition == TilePosition.Below && outputPosition == TilePosition.Above) ) {
			newSprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.Vertical);
		}
		else if( (inputPosition == TilePosition.Right && outputPosition == TilePosition.Below) 
		        || (inputPosition == TilePosition.Below && outputPosition == TilePosition.Right) ) {
			newSprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.BottomRight);
		}
		else if( (inputPosition == TilePosition.Left && outputPosition == TilePosition.Below) 
		        || (inputPosition == TilePosition.Below && outputPosition == TilePosition.Left) ) {
			newSprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.BottomLeft);
		}
		else if( (inputPosition == TilePosition.Left && outputPosition == TilePosition.Above) 
		        || (inputPosition == TilePosition.Above && outputPosition == TilePosition.Left) ) {
			newSprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.TopLeft);
		}
		else if( (inputPosition == TilePosition.Right && outputPosition == TilePosition.Above) 
		        || (inputPosition == TilePosition.Above && outputPosition == TilePosition.Right) ) {
			newSprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.TopRight);
		}
		GridEffects.Instance.SpawnTileEffect(newSprite, SpritePos, Sprite, this);
	}
	
	// Update graphics on a directional path entry/exit combination
	public void UpdateProgressGraphic() {
		if(TileInputs.Count > 0 && TileOutputs.Count > 0) {
			TilePosition inputPosition = GetTilePosition(GridPosition, TileInputs[0].node.GridPosition);
			switch(inputPosition) {
			case TilePosition.Above:
				Sprite.sprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.ProgressAbove);
				break;
			case TilePosition.Below:
				Sprite.sprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.ProgressBelow);
				break;
			case TilePosition.Right:
				// The progress sprite names the side the line comes in from, as above and below.
				Sprite.sprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.ProgressRight);
				break;
			case TilePosition.Left:
				Sprite.sprite =  GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.ProgressLeft);
				break;
			}
		}
		Collider.size = new Vector3(0.5f, 0.5f, 0.5f);
	}

	// Obtain the input for the tile based on a particular entry (In the case of bridge tiles)
	public GridElement GetTileInput(GridElement element) {
		return TileInputs[0];
	}
	
	// Obtain the output for the tile based on a particular entry (In the case of bridge tiles)
	public GridElement GetTileOutput(GridElement element) {
		return TileOutputs[0];
	}
	
	// Set the input for the tile (In the case of bridge tiles)
	public void SetInput(GridElement element) {
		// Replaces the list rather than the slot, leaving exactly one input.
		TileInputs = new List<GridElement>();
		TileInputs.Add (element);
	}

	// Clear the output for the tile
	public void ClearInputOutput (GridElement element) {
		TileInputs[0].node.ClearOutput(null);
	}

	// Clear the input for the tile
	public void ClearInput() {
		TileInputs[0] = null;
	}
	// Clear the output for the tile (In the case of bridge tiles)
	public void ClearOutput(GridElement element)  {
		TileOutputs [0] = null;
	}
	// Get the current line ID
	public int GetCurrentLineID() {
		return LineIds[0];
	}

	// Obtain the tile position comparing a current tile to a comparison tile
	public static TilePosition GetTilePosition( IntVector2 currentTile, IntVector2 comparisonTile) {
		// Set default type
		TilePosition nodeTowards = TilePosition.Above;
		if( currentTile.x == comparisonTile.x && currentTile.y > comparisonTile.y ) {
			nodeTowards = TilePosition.Above;
		}
		else if( currentTile.x == comparisonTile.x && currentTile.y < comparisonTile.y) {
			nodeTowards = TilePosition.Below;
		}
		else if( currentTile.y == comparisonTile.y && currentTile.x < comparisonTile.x) {
			nodeTowards = TilePosition.Right;
		}
		else if( currentTile.y == comparisonTile.y && currentTile.x > comparisonTile.x) {
			nodeTowards = TilePosition.Left;
		}

		return (nodeTowards);
	}
}
