using System.Collections.Generic;

/// <summary>
/// Compares the depth level of each pieceable item.
/// </summary>
public class PieceableItemComparer : IComparer<PieceableItem>
{
    /// <summary>
    /// Ascending depth. Ties return 0, and List.Sort is unstable, so equal depths keep no fixed
    /// order.
    /// </summary>
    public int Compare(PieceableItem x, PieceableItem y)
    {
        if(x.depth>y.depth)
        {
            return 1;
        }
        else if(x.depth<y.depth)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}
