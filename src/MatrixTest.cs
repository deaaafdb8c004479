/*
 * Logs a 5x5 index matrix and its vertically flipped copy to the console when the component
 * starts.
 */
using UnityEngine;

public class MatrixTest : MonoBehaviour {
    // Use this for initialization
    private void Start() {
        var matrix = MatrixManipulation.Matrix.BlankMatrix(5);

        Debug.Log(MatrixManipulation.Matrix.StringRepresentation(matrix));
        Debug.Log(MatrixManipulation.Matrix.StringRepresentation(MatrixManipulation.Matrix.FlipVertically(matrix)));
    }
}
