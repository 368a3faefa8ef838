/*
 * Crowd sounds for match start, catching up and match end, each picking a random clip from its
 * array on the shared AudioSource; calls do nothing when the source is missing or the array is
 * empty.
 */
using UnityEngine;

[System.Serializable]
public class Fanaticos : MonoBehaviour {
	
	public AudioClip[] inicioPartida;
	public AudioClip[] alcancando;
	public AudioClip[] fimPartida;
	public AudioSource audioSrc;
	
	
	public virtual void TocarSomInicio(){
		if(audioSrc && inicioPartida.Length > 0 ){
			audioSrc.clip = inicioPartida[Random.Range(0, inicioPartida.Length)];
			audioSrc.Play();
		}
	}
	
	public virtual void TocarSomAlcancando(){
		if(audioSrc && alcancando.Length > 0 ){
			audioSrc.clip = alcancando[Random.Range(0, alcancando.Length)];
			audioSrc.Play();
		}
	}
	
	public virtual void TocarSomFim(){
		if(audioSrc && fimPartida.Length > 0 ){
			audioSrc.clip = fimPartida[Random.Range(0, fimPartida.Length)];
			// Only the end sound forces full volume; the others play at whatever volume the source
			// already has.
			audioSrc.volume = 1.0f;
			audioSrc.Play();
		}
	}
}
