using UnityEngine;

/// <summary>
/// The scene component that Level5 turns off on the friend.
/// </summary>
public class OperationGetSet : MonoBehaviour
{
}
