/*
 * Enumerates text alignments: Right, Left, Center and Justify.
 */
namespace TelneVan.Base {
    public enum eAlignmentType {
        Right,
        Left,
        Center,
        Justify,
    }
}
