/*
 * Declares a GhostGameWidget subtype that adds no members of its own.
 */
using UnityEngine;

public class KeyframedWidget : GhostGameWidget {


}
