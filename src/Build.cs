using UnityEngine;

/// <summary>
/// A building placed on the grid; a tile refers to the one standing on it.
/// </summary>
public class Build : MonoBehaviour
{
}
