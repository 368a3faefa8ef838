using UnityEngine;

/// <summary>
/// The type of GUIMenuVisual's cameraDoMenu field, which nothing reads: GUIMenuVisual moves the
/// menu camera itself, so this component has no members of its own.
/// </summary>
[System.Serializable]
public class CameraNoMenu : MonoBehaviour {

}
