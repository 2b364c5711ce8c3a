/*
 * Storage window item cell that inherits all behaviour from Gui_ItemTemplate unchanged.
 */
using UnityEngine;

public class Gui_StorageItemTemplate : Gui_ItemTemplate
{
}
