/*
 * Implements the grid end point of a line, with one input slot, one output slot and one line ID.
 * Init must run first because it creates the single-entry lists that every other member indexes at
 * [0], and it needs Sprite, homePoint and SpriteId set. CheckContinuePolling decides whether an
 * adjacent tile on the same line may finish here. EnterElement then marks the point completed and
 * notifies Puzzle and GridInput. BacktrackElement reopens it and reports the disconnection.
 */
#region using

using System.Collections.Generic;
using UnityEngine;

#endregion

public class GridEndElement : IGridElement {
    /// <summary>
    /// Set on the first EnterElement and cleared only by BacktrackElement. While it is set,
    /// CheckValidInput rejects input and CheckContinuePolling keeps polling.
    /// </summary>
    bool _completed;

    #region Constructors

    public GridEndElement() {}

    #endregion

    #region Serialized Fields

    public SpriteRenderer Sprite { get; set; }
    public Transform SpritePos { get; set; }

    public IntVector2 GridPosition { get; set;}

    public List<GridElement> TileInputs { get; set; }

    public List<GridElement> TileOutputs { get; set;}

    public string BackgroundIdentifier { get; set;}

    public int SpriteId { get; set; }

    public List<int> LineIds { get; set; }

    public SpriteRenderer homePoint { get; set; }

    public List<GridElement> RequiredCompletedPoints { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Each list starts with one null slot and LineIds with -1, because later code reads index 0
    /// directly. The home sprite is loaded by the animal's name plus "_Home", and homePoint is
    /// parented under Sprite so it moves with it.
    /// </summary>
    public void Init() {
        TileInputs = new List<GridElement>();
        TileInputs.Add(null);
        TileOutputs = new List<GridElement>();
        TileOutputs.Add(null);
        LineIds = new List<int>();
        LineIds.Add(-1);
        BackgroundIdentifier = "Normal";

        homePoint.sprite = ParseModule.AssetLibrary.Load<Sprite>(PathMediator.ReturnAnimalByID(SpriteId).name + "_Home");

        homePoint.gameObject.transform.parent = Sprite.transform;
    }

    public bool VerifyPointCompletion() {
        return true;
    }

    /// <summary>
    /// Stepping back onto the tile that fed this point re-allows collectables and returns false.
    /// Any other element disables collectables and returns true.
    /// </summary>
    public bool LeftTileLogic(GridElement element) {
        if (element == GetTileInput(null)) {
            GridInput.Instance.collectablePossible = true;
            return false;
        }

        GridInput.Instance.collectablePossible = false;
        return true;
    }

    public bool AllowAlphaFade() {
        return false;
    }

    public bool CheckSourcePointReset(GridElement element) {
        return true;
    }


    public bool CheckValidInput(GridElement element) {
        if (_completed) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only while nothing is connected to the input slot.
    /// </summary>
    public bool ContinueMoveCompletion() {
        if (TileInputs[0] == null) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false only when the element may complete the line here. That needs the point to be
    /// open, the line ID to match, no input yet, the element to be orthogonally adjacent, and every
    /// required point to be complete or to be the element itself. Otherwise it returns true, and an
    /// incomplete required point also raises the food error.
    /// </summary>
    public bool CheckContinuePolling(GridElement element) {
        if (_completed) {
            return true;
        }

        if ((element.node.GetCurrentLineID() != LineIds[0]) || (TileInputs[0] != null)) {
            return true;
        }

        if (!ProceedQueueCompletion(GridPosition, element.node.GridPosition)) {
            return true;
        }

        //Only invoking if completing self has two members, otherwise it shouldn't be required for completion check.
        if (RequiredCompletedPoints != null) {
            for (int i = 0; i < RequiredCompletedPoints.Count; i++) {
                if (!RequiredCompletedPoints[i].node.VerifyPointCompletion() &&
                    (RequiredCompletedPoints[i] != element)) {//Check for other pont completion
                    GameControl.ShowFoodError();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True when the positions differ by exactly one step along one axis. Example: (3,4) and (2,4)
    /// pass, while diagonal (2,3) and identical positions fail.
    /// </summary>
    bool ProceedQueueCompletion(IntVector2 currentPos, IntVector2 previousPos) {
        if (((currentPos.x - 1 == previousPos.x) && (currentPos.y == previousPos.y))
            || ((currentPos.x + 1 == previousPos.x) && (currentPos.y == previousPos.y))
            || ((currentPos.y - 1 == previousPos.y) && (currentPos.x == previousPos.x))
            || ((currentPos.y + 1 == previousPos.y) && (currentPos.x == previousPos.x))) {
            return true;
        }

        return false;
    }


    public bool CheckSelfCollision(GridElement element) {
        return false;
    }


    public bool CheckOtherCollision(GridElement element) {
        return false;
    }

    /// <summary>
    /// Restores the plain end sprite and empties both slots.
    /// </summary>
    public void ResetElement() {
        Sprite.sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.End);
        TileInputs[0] = null;
        TileOutputs[0] = null;
        GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.End);
    }


    /// <summary>
    /// Reopens the point and reports the disconnection under the line ID of the element that
    /// backtracked.
    /// </summary>
    public void BacktrackElement(GridElement element) {
        ResetElement();
        _completed = false;
        Puzzle.Instance.PointDisconnected(element.node.GetCurrentLineID());
    }

    public bool CheckBacktrackContinuation() {
        return true;
    }

    public int GetCurrentLineID() {
        return LineIds[0];
    }

    #region Animation

    /// <summary>
    /// Only the first entry records the input, completes the path, clears the input queue and
    /// checks turns. The animal movement and the graphic refresh run on every entry.
    /// </summary>
    public void EnterElement(GridElement element) {
        if (!_completed) {
            TileInputs[0] = element;
            _completed = true;

            GridInput.Instance.ClearQue();
            Puzzle.Instance.CompletePath();
            Puzzle.Instance.CheckTurns();
            GridInput.Instance.SetCollectableFalse();
        }

        GridInput.Instance.CompleteEndPointAnimalMovement(Grid.Get(GridPosition));

        UpdateGraphic();
    }

    public void ExitElement(GridElement element, GridElement lastElement) {
    }


    /// <summary>
    /// Shows the base end sprite, then, if there is an input, spawns an effect with the sprite for
    /// the side the input tile sits on.
    /// </summary>
    public void UpdateGraphic() {
        Sprite.sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.End); //Alter to specific type
        if (TileInputs[0] == null) {
            return;
        }
        //Determine current tile position based on tile input position. Below is a 4 part if/then for one tile input. 
        //
        //This Tile position is used to determine which line sprite to select as well as where to position the return animal falling animation


        var sprite = new Sprite();

        TilePosition currentTilePosition = GetTilePosition(GridPosition, TileInputs[0].node.GridPosition);

        if (currentTilePosition == TilePosition.Right) {
            sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndRight);
        } else if (currentTilePosition == TilePosition.Below) {
            sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndDown);
        } else if (currentTilePosition == TilePosition.Above) {
            sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndUp);
        } else if (currentTilePosition == TilePosition.Left) {
            sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndLeft);
        }

        GridEffects.Instance.SpawnTileEffect(sprite, SpritePos, Sprite);
    }

    public void UpdateProgressGraphic() {
    }

    #endregion

    public GridElement GetTileInput(GridElement element) {
        return TileInputs[0];
    } // This is a one output one input tile, so index is meaningless, fine to return first element


    public GridElement GetTileOutput(GridElement element) {
        return TileOutputs[0];
    } //Index is meaningless here too, this points cant have an output

    #region Directional Support

    public enum TilePosition {
        Above,
        Below,
        Right,
        Left
    }

    /// <summary>
    /// Replaces the input list with a new single-entry list holding the element.
    /// </summary>
    public void SetInput(GridElement element) {
        TileInputs = new List<GridElement>();
        TileInputs.Add(element);
    }

    /// <summary>
    /// Clears the output of the tile feeding this point, so an input must be connected.
    /// </summary>
    public void ClearInputOutput(GridElement element) {
        TileInputs[0].node.ClearOutput(null);
    }

    public void ClearInput() {
        TileInputs[0] = null;
    }

    public void ClearOutput(GridElement element) {
        TileOutputs[0] = null;
    }

    /// <summary>
    /// Direction follows the coordinate comparison: Above when in the same column with
    /// currentTile.y greater, Below when it is smaller, Right when in the same row with
    /// comparisonTile.x greater, Left when it is smaller. Identical or diagonal positions fall back
    /// to Above. Example: (2,2) against (3,2) gives Right.
    /// </summary>
    public static TilePosition GetTilePosition(IntVector2 currentTile, IntVector2 comparisonTile) {
        TilePosition currentTilePosition = TilePosition.Above;

        if ((currentTile.x == comparisonTile.x) && (currentTile.y > comparisonTile.y)) {
            currentTilePosition = TilePosition.Above;
        } else if ((currentTile.x == comparisonTile.x) && (currentTile.y < comparisonTile.y)) {
            currentTilePosition = TilePosition.Below;
        } else if ((currentTile.y == comparisonTile.y) && (currentTile.x < comparisonTile.x)) {
            currentTilePosition = TilePosition.Right;
        } else if ((currentTile.y == comparisonTile.y) && (currentTile.x > comparisonTile.x)) {
            currentTilePosition = TilePosition.Left;
        }
        return currentTilePosition;
    }

    #endregion

    #endregion
}
