using UnityEngine;

/// <summary>
/// Holds no behaviour; GameUiController only keeps a reference to it.
/// </summary>
public class DualJoystick : MonoBehaviour {
}
