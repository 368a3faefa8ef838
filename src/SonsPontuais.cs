using UnityEngine;

/// <summary>
/// Set of clips on a vehicle's mesh; PlayerController plays one of them when the vehicle appears.
/// </summary>
[System.Serializable]
public class SonsPontuais : MonoBehaviour {

	public AudioClip[] sons;

	/// <summary>
	/// One of the clips at random (the array must not be empty).
	/// </summary>
	public virtual AudioClip SorteiaSom(){
		return sons[Random.Range(0, sons.Length)];
	}

}
