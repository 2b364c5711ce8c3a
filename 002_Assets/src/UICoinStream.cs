/*
 * Stores one integer value, editable in the Inspector, on its game object.
 */
using UnityEngine;

public class UICoinStream : MonoBehaviour 
{
	public int value;
}
