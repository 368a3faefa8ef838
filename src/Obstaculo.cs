using UnityEngine;

/// <summary>
/// A pooled obstacle (tag "Obstaculo", solid collider on the same object). Its item slots are
/// child transforms on top of it, one per lane it covers; GameManager puts coins and items there.
/// </summary>
[System.Serializable]
public class Obstaculo : MonoBehaviour {

	public Transform[] slotsDeItem;
	private bool colidiu;

	public virtual void OnEnable(){
		colidiu = false;
	}

	/// <summary>
	/// The item slot over the lane at world z (lanes are 1.5 apart), or null when this obstacle
	/// has none there.
	/// </summary>
	public virtual Transform GetSlotDeItem( float z ){
		if( slotsDeItem != null ){
			foreach( Transform slot in slotsDeItem ){
				if( Mathf.Abs( slot.position.z - z ) < 0.75f )
					return slot;
			}
		}
		return null;
	}

	/// <summary>
	/// A hit counts once while the obstacle is out of the pool; later hits on it return false.
	/// </summary>
	public virtual bool Colidiu(){
		if( colidiu )
			return false;
		colidiu = true;
		return true;
	}

	/// <summary>
	/// Back to the pool: solid again (a crash turned its collider into a trigger) and inactive.
	/// </summary>
	public virtual void Desativar(){
		GetComponent<Collider>().isTrigger = false;
		gameObject.SetActive( false );
	}

}
