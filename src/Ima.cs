using UnityEngine;
using System.Collections;

/// <summary>
/// The magnet item (tag "Ima", sphere trigger, kinematic Rigidbody). When the player touches it,
/// it follows the player and pulls the coins around for tempoDeAtracao seconds; the player has
/// the magnet (PlayerStatus.TemIma) until the pull ends.
/// </summary>
[System.Serializable]
public class Ima : AtrairMoedas {

	public float tempoDeAtracao = 10;
	private PlayerStatus playerStatus;

	public override void OnTriggerEnter( Collider c ){
		if( !atrair && !playerStatus && c.gameObject.tag == "Player" ){
			playerStatus = (PlayerStatus)c.gameObject.GetComponent(typeof(PlayerStatus));
			Iniciar( tempoDeAtracao, c.gameObject, this.gameObject );
			playerStatus.SetTemIma( true );
		}else{
			base.OnTriggerEnter( c );
		}
	}

	public override void Update(){
		base.Update();
		// Rides along with the player while pulling.
		if( atrair )
			transform.position = alvo.transform.position;
	}

	/// <summary>
	/// Ends the pull (when its time runs out or the player dies) and clears the player's magnet.
	/// </summary>
	public override IEnumerator PararDeAtrairEDestruir(){
		if( playerStatus )
			playerStatus.SetTemIma( false );
		return base.PararDeAtrairEDestruir();
	}

}
