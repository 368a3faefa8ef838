using UnityEngine;

/// <summary>
/// Marks the menu camera. GUIMenuVisual (on the same camera) keeps a reference to it and moves
/// the camera itself, so this component has no members of its own.
/// </summary>
[System.Serializable]
public class CameraNoMenu : MonoBehaviour {

}
