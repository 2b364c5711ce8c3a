/// <summary>
/// Allows a grab whenever the item is active, visible and not yet grabbed, without asking the
/// inventory.
/// </summary>
public class HiddenItemNonPuzzle : HiddenItem
{
    protected override bool canBeGrabbed()
    {
        return !this.grabStarted && this.ActiveEnabled && this.visible;
    }
}
