/*
 * Grows the local scale evenly on all axes by velEscala per second; zero leaves it untouched.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimarEscalaEAlfa : MonoBehaviour {

	public float velEscala;
	public float velAlfa;

	public void Update( ) {

		if( velEscala != 0 )
			this.transform.localScale = this.transform.localScale + ( Vector3.one * velEscala * Time.deltaTime );

	}

}
