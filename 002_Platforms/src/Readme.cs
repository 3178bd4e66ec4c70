/*
 * Defines an asset type that can be created from the Create menu and stores a multi-line text note
 * edited in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New read me", menuName = "CM Assets/Read me", order = 1)]
public class Readme : ScriptableObject
{
	[TextArea]
    public string message;
}
