/*
 * Transforms square matrices stored row by row in flat int arrays, where element (x, y) sits at
 * index x + y*size. Each transform takes the side length from the square root of the array length
 * and fills a new array, leaving the input untouched.
 */
using UnityEngine;

namespace MatrixManipulation {
    public class Matrix {

        /// <summary>
        /// Creates a blank, square matrix
        /// </summary>
        public static int[] BlankMatrix(int x) {
            // Each cell holds its own index, so after a transform every value shows which source
            // cell it came from. A size of 3 gives the values 0 to 8.
            var result = new int[x * x];

            for (var i = 0; i < result.Length; i++) {
                result[i] = i;
            }

            return result;
        }

        private static int Index(int x, int y, int size) {
            return x + y * size;
        }

        /// <summary>
        /// useful for debug
        /// </summary>
        public static string StringRepresentation(int[] input) {
            // The cast truncates the root. A length that is not a perfect square, such as 10, is
            // treated as side 3.
            var root   = (int) Mathf.Sqrt(input.Length);
            var result = string.Empty;

            for (var i = 0; i < input.Length; i++) {
                result += input[i];

                // A newline follows every root-th value and a comma-space follows every other
                // value, so the string ends with a newline.
                if ((i + 1) % root == 0) {
                    result += "\n";
                }
                else {
                    result += ", ";
                }
            }

            return result;
        }

        public static int[] Rotate180(int[] input) {
            var root = (int) Mathf.Sqrt(input.Length);

            var result = new int[input.Length];

            for (var y = 0; y < root; y++) {
                for (var x = 0; x < root; x++) {
                    // On a 3x3 blank matrix, cell (0,0) takes input (2,2), so the value is 8 and
                    // the first row reads 8, 7, 6.
                    result[Index(x, y, root)] = input[Index(root - x - 1, root - y - 1, root)];
                }
            }

            return result;
        }

        public static int[] Rotate90(int[] input) {
            var root = (int) Mathf.Sqrt(input.Length);

            var result = new int[input.Length];

            for (var y = 0; y < root; y++) {
                for (var x = 0; x < root; x++) {
                    // On a 3x3 blank matrix the first row becomes 6, 3, 0, which is the left
                    // column read from bottom to top.
                    result[Index(x, y, root)] = input[Index(y, root - x - 1, root)];
                }
            }

            return result;
        }

        public static int[] Rotate270(int[] input) {
            var root = (int) Mathf.Sqrt(input.Length);

            var result = new int[input.Length];

            for (var y = 0; y < root; y++) {
                for (var x = 0; x < root; x++) {
                    // On a 3x3 blank matrix the first row becomes 2, 5, 8, which is the right
                    // column read from top to bottom.
                    result[Index(x, y, root)] = input[Index(root - y - 1, x, root)];
                }
            }

            return result;
        }

        public static int[] FlipHorizontally(int[] input) {
            var root = (int) Mathf.Sqrt(input.Length);

            var result = new int[input.Length];

            for (var y = 0; y < root; y++) {
                for (var x = 0; x < root; x++) {
                    // Mirrors the columns, so a 3x3 blank matrix's first row becomes 2, 1, 0.
                    result[Index(x, y, root)] = input[Index(root - x - 1, y, root)];
                }
            }

            return result;
        }

        public static int[] FlipVertically(int[] input) {
            var root = (int) Mathf.Sqrt(input.Length);

            var result = new int[input.Length];

            for (var y = 0; y < root; y++) {
                for (var x = 0; x < root; x++) {
                    // Reverses the row order, so a 3x3 blank matrix's first row becomes 6, 7, 8.
                    result[Index(x, y, root)] = input[Index(x, root - y - 1, root)];
                }
            }

            return result;
        }
    }
}
