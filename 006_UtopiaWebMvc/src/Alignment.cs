/*
 * Lists the horizontal alignments; ColumnBuilder writes the lowercased name, so Center becomes
 * 'center'.
 */
namespace Utopia.Web.Mvc
{
    public enum Alignment
    {
        Left   = 0,
        Center = 1,
        Right  = 2
    }
}
