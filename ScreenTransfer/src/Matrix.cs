namespace ScreenTransfer
{
    /// <summary>
    /// Represent matrix on GF elements
    /// </summary>
    public class Matrix
    {
        /// <summary>
        /// Represent the matrix as a two-dimensional array of GF elements.
        /// The first index specify the rows of the matrix and 
        /// the second index for the colunms.
        /// </summary>
        public ushort[][] mMatrix;
        /// <summary>
        /// Specify the number of colunms of the matrix
        /// </summary>
        public int mColumns;
        /// <summary>
        /// Create a new matrix of GF elements with n columns
        /// and n + m rows
        /// </summary>
        /// <param name="n">Number of columns</param>
        /// <param name="m">Number of additional rows</param>
        public Matrix(int n, int m)
        {
            // The first n rows form the square part and the m extra rows hold the redundant rows;
            // every row has n columns.
            mColumns = n;
            mMatrix = new ushort[n + m][];
            for (int i = 0; i < n + m; i++)
                mMatrix[i] = new ushort[n];
        }

        /// <summary>
        /// Wraps the given array without copying it, so changes through mMatrix change the caller's
        /// array. The column count comes from row 0, so the array must be non-empty and
        /// rectangular.
        /// </summary>
        public Matrix(ushort[][] matrix)
        {
            mColumns = matrix[0].Length;
            mMatrix = matrix;
        }

        public static bool CheckMatrix(ushort[][] m)
        {
            return CheckMatrix(new Matrix(m));
        }

        /// <summary>
        /// Returns false when any of the first mColumns rows is entirely zero. Only those rows are
        /// examined, so there must be at least mColumns rows.
        /// </summary>
        public static bool CheckMatrix(Matrix m)
        {
            for (int i = 0; i < m.mColumns; i++)
            {
                int j;
                for (j = 0; j < m.mMatrix[i].Length; j++)
                {
                    if (m.mMatrix[i][j] != 0) break;
                }
                if (j == m.mMatrix[i].Length) return false;
            }
            return true;
        }

        /// <summary>
        /// Row i holds i^0 .. i^(n-1) in the field. Row 0 is 1,0,0,... because Pow(0,0) is 1, and
        /// row 1 is all ones. The rows stay distinct only while n + m does not exceed the field
        /// size. GFArithmetics.InitTables must have run first.
        /// </summary>
        public static ushort[][] GetVandermondeMatrix(int n, int m)
        {
            Matrix res = new Matrix(n, m);
            for (int j = 0; j < n; j++)
                for (int i = 0; i < n + m; i++)
                    res.mMatrix[i][j] = GFArithmetics.Pow((ushort)i, (ushort)j);
            return res.mMatrix;
        }

        /// <summary>
        /// Column operations turn the top n x n block into the identity, so the first n encoded
        /// symbols equal the input and the last m rows produce parity.
        /// </summary>
        public static ushort[][] GetInformationDispersalMatrix(int n, int m)
        {
            Matrix matrix = new Matrix(GetVandermondeMatrix(n, m));
            for (int i = 0; i < n; i++)
            {
                if (matrix.mMatrix[i][i] == 0)
                {
                    for (int j = i + 1; j < n && matrix.mMatrix[i][i] == 0; j++)
                        if (matrix.mMatrix[i][j] != 0)
                        {
                            ushort tmp;
                            for (int k = 0; k < n + m; k++)
                            {
                                tmp = matrix.mMatrix[k][i];
                                matrix.mMatrix[k][i] = matrix.mMatrix[k][j];
                                matrix.mMatrix[k][j] = tmp;
                            }
                        }
                }
                // Scales column i so that its diagonal becomes 1. Divide(1, x) is the field
                // inverse of x.
                if (matrix.mMatrix[i][i] != 1)
                {
                    ushort inv_multiplier = GFArithmetics.Divide(1, matrix.mMatrix[i][i]);
                    for (int j = 0; j < n + m; j++)
                    {
                        matrix.mMatrix[j][i] = GFArithmetics.Multiply(inv_multiplier, matrix.mMatrix[j][i]);
                    }
                }
                // Clears every other entry of row i by adding a multiple of column i to column j.
                // In GF(2^w), addition and subtraction are both XOR.
                for (int j = 0; j < n; j++)
                {
                    ushort multiplier = matrix.mMatrix[i][j];
                    if ((j != i) && (multiplier != 0))
                    {
                        for (int k = 0; k < n + m; k++)
                            matrix.mMatrix[k][j] ^= GFArithmetics.Multiply(multiplier, matrix.mMatrix[k][i]);
                    }
                }
            }

            return matrix.mMatrix;
        }

        /// <summary>
        /// Inverts a square matrix by Gaussian elimination on an n x 2n augmented copy. The
        /// argument is left unchanged.
        /// </summary>
        public static ushort[][] GetInverse(ushort[][] m)
        {
            int n = m[0].Length,
                i,
                j,
                k,
                p;
            ushort[][] matrix = new ushort[n][],
                  inverse = new ushort[n][];
            for (i = 0; i < n; i++)
            {
                matrix[i] = new ushort[n + n];
                inverse[i] = new ushort[n];
            }
            // copy the matrix to the left element of the augmented matrix
            for (i = 0; i < n; i++)
                for (j = 0; j < n; j++)
                    matrix[j][i] = m[j][i];
            // make the right side of the matrix an identity
            for (i = n; i < n + n; i++)
                for (j = 0; j < n; j++)
                    matrix[j][i] = (ushort)(((i - n) == j) ? 1 : 0);

            // "forward" phase of gaussian elimination
            for (i = 0; i < n - 1; i++)
            {
                // Sorts rows i..n-1 by descending value in column i, so row i gets a nonzero pivot
                // whenever the column has one at or below the diagonal.
                for (p = i; p < n; p++) // find the largest row in the bottom of the augmented matix
                {
                    int largest = p;
                    for (j = p; j < n; j++)
                        if (matrix[j][i] > matrix[largest][i]) largest = j;

                    for (j = 0; j < n + n; j++) // switch rows with the bottom row 
                    {
                        ushort temp = matrix[p][j];
                        matrix[p][j] = matrix[largest][j];
                        matrix[largest][j] = temp;
                    }
                }
                // eliminate the column below the diagonal
                for (k = i; k < n - 1; k++)
                {
                    // Divide returns 0 for a zero divisor instead of throwing, so a zero pivot is
                    // reported only by the check after this loop.
                    ushort br_multiplier = GFArithmetics.Divide(matrix[k + 1][i], matrix[i][i]);
                    for (j = i; j < n + n; j++)
                    {
                        ushort elm = (ushort)(matrix[k + 1][j] ^ GFArithmetics.Multiply(br_multiplier, matrix[i][j]));
                        matrix[k + 1][j] = elm;
                    }
                }
                if (matrix[i][i] == 0) throw new System.InvalidOperationException("Matrix has no inverse!");
            }
            if (matrix[n - 1][n - 1] == 0) throw new System.InvalidOperationException("Matrix has no inverse!");

            // "back" phase of gaussian elimintation
            for (i = n - 1; i >= 0; i--)
            {
                // Clears the entries above the diagonal in column i, working upward from row i.
                for (k = i; k > 0; k--)
                {
                    ushort multiplier = GFArithmetics.Divide(matrix[k - 1][i], matrix[i][i]);
                    for (j = i; j < n + n; j++)
                    {
                        ushort elm = (ushort)(matrix[k - 1][j] ^ GFArithmetics.Multiply(multiplier, matrix[i][j]));
                        matrix[k - 1][j] = elm;
                    }
                }
            }

            // divide each row by its diagonal so the left side of the matrix is an identity matrix
            for (i = 0; i < n; i++)
            {
                // Columns left of i are already zero in this row, so the division starts at the
                // diagonal.
                ushort divisor = matrix[i][i];
                for (j = i; j < n + n; j++)
                {
                    ushort elm = GFArithmetics.Divide(matrix[i][j], divisor);
                    matrix[i][j] = elm;
                }
            }

            // copy the inverse portion to a new matrix;
            for (i = 0; i < n; i++)
                for (j = 0; j < n; j++)
                    inverse[i][j] = matrix[i][j + n];

            return inverse;
        }

        /// <summary>
        /// Adds multiplier times row srcRow to row dstRow. Skipping zeros does not change the
        /// result, because a product with 0 is 0.
        /// </summary>
        private static void AddRow(ushort[][] matrix, int srcRow, int dstRow, ushort multiplier)
        {
            for (int j = 0; j < matrix[0].Length; j++)
            {
                if ((matrix[srcRow][j] != 0) && (multiplier != 0))
                {
                    matrix[dstRow][j] = (ushort)(matrix[dstRow][j] ^ GFArithmetics.Multiply(matrix[srcRow][j], multiplier));
                }
            }
        }
        private static void MultiplyRow(ushort[][] matrix, int row, ushort multiplier)
        {
            for (int j = 0; j < matrix[0].Length; j++)
            {
                if (matrix[row][j] != 0)
                {
                    matrix[row][j] = GFArithmetics.Multiply(matrix[row][j], multiplier);
                }
            }
        }
        /// <summary>
        /// Swaps the row references only, so the cost does not depend on the row length.
        /// </summary>
        private static void SwitchRow(ushort[][] matrix, int i, int j)
        {
            ushort[] temp = matrix[i];
            matrix[i] = matrix[j];
            matrix[j] = temp;
        }
        /// <summary>
        /// Works in place. The rows must not outnumber the columns, and the left rows x rows block
        /// becomes the identity. Throws when column i has no nonzero entry at or below row i.
        /// </summary>
        public static void GaussJordanElimination(ushort[][] matrix)
        {
            int rows = matrix.Length;
            int columns = matrix[0].Length;
            for (int i = 0; i < rows; i++)
            {
                if (matrix[i][i] == 0)
                {
                    // if the diagonal element is zero, we need to exchange it with another row
                    bool changed = false;
                    for (int j = i + 1; j < rows && !changed; j++)
                    {
                        if (matrix[j][i] != 0)
                        {
                            changed = true;
                            SwitchRow(matrix, i, j);
                        }
                    }
                    if (!changed)
                        throw new System.InvalidOperationException("The partial matrix has a zero column!");
                }
                // set the diagonal element equals to 1 (invert it on the finite field)
                MultiplyRow(matrix, i, GFArithmetics.Divide(1, matrix[i][i]));
                // Clears column i in every other row, both above and below, so no separate
                // back-substitution phase is needed.
                for (int j = 0; j < rows; j++)
                {
                    if (i != j)
                    {
                        ushort multiplier = matrix[j][i];
                        // add row i multiplied by the multiplier to row j
                        AddRow(matrix, i, j, multiplier);
                    }
                }
            }
        }
        /// <summary>
        /// The matrix must be square, because both dimensions are taken from matrix[0].Length. Rows
        /// swapped during elimination change only the copy.
        /// </summary>
        public static ushort[][] GetInverseMatrixByGaussJordanElimination(ushort[][] matrix)
        {
            ushort[][] augMatrix = new ushort[matrix.Length][];
            for (int i = 0; i < matrix.Length; i++)
            {
                augMatrix[i] = new ushort[2 * matrix[0].Length];
                for (int j = 0; j < matrix[0].Length; j++)
                {
                    augMatrix[i][j] = matrix[i][j];
                }
            }
            // assign the left side of the argument matrix to the augmented
            // matrix and the right hand side to an identity matrix
            for (int i = 0; i < matrix.Length; i++)
                for (int j = 0; j < matrix[0].Length; j++)
                {
                    if (i == j)
                        augMatrix[i][matrix[0].Length + j] = 1;
                    else
                        augMatrix[i][matrix[0].Length + j] = 0;
                }
            GaussJordanElimination(augMatrix);
            // copy the right side of the augmented matrix to an empty [N,K] sized 
            // matrix to represent the inverse matrix
            ushort[][] inverse = new ushort[matrix.Length][];
            for (int i = 0; i < inverse.Length; i++)
            {
                inverse[i] = new ushort[matrix[0].Length];
                for (int j = 0; j < inverse[i].Length; j++)
                {
                    inverse[i][j] = augMatrix[i][matrix[0].Length + j];
                }
            }
            return inverse;
        }
    }
}
