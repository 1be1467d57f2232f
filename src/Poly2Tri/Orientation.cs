/*
 * Three-way orientation result: clockwise, counterclockwise or collinear.
 */
namespace Poly2Tri {
    #region Nested type: Orientation

    public enum Orientation { CW, CCW, Collinear }

    #endregion
}
