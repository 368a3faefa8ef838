/*
 * Scrolls the renderer's main texture offset each frame at uvX and uvY units per second, handling
 * each axis separately and skipping any axis whose speed is zero.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimarUV : MonoBehaviour {

	public float uvX;
	public float uvY;

	public void Update( ) {
		if( uvX != 0 ) {
			Vector2 offsetX = this.GetComponent<Renderer>( ).material.mainTextureOffset;
			offsetX.x = offsetX.x + uvX * Time.deltaTime;
			this.GetComponent<Renderer>( ).material.mainTextureOffset = offsetX;
		}
		if( uvY != 0 ) {
			Vector2 offsetY = this.GetComponent<Renderer>( ).material.mainTextureOffset;
			offsetY.y = offsetY.y + uvY * Time.deltaTime;
			this.GetComponent<Renderer>( ).material.mainTextureOffset = offsetY;
		}
	}

}
