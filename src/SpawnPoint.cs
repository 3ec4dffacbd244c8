using UnityEngine;

/// <summary>
/// Marks a child of a RootPoint as a place to spawn at; its transform is the position.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
}
