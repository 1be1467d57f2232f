/*
 * Triangulation options: the single sweep algorithm, and unconstrained, constrained or polygon
 * input modes.
 */
namespace Poly2Tri {
    #region Nested type: TriangulationAlgorithm

    public enum TriangulationAlgorithm {
        DTSweep,
    }

    #endregion

    #region Nested type: TriangulationMode

    public enum TriangulationMode {
        Unconstrained,
        Constrained,
        Polygon
    }

    #endregion
}
