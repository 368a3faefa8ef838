/*
 * Two ride controllers, a hoverboard and a flying carpet, override Start, Update, FixedUpdate,
 * Animar and Pular of PlayerController. Each Start resizes the capsule collider, spawns the ride
 * prefab from Resources as a child one unit below the player, turns it to 90 degrees on y, loads
 * its lane-change and jump sounds and then runs base.Start. Update reads input, steps the shared
 * static zDestino across three lanes and queues jumps, and FixedUpdate applies the queued jump and
 * a hover push as physics forces. Update also scales animation speed with forward speed.
 */
using UnityEngine;

[System.Serializable]
public class SkateVoadorController : PlayerController {
	
	private Animation animacaoMussa;

	public override void Start(){
		this.rotacionarTransporte = true;
		this.multiplicadorEvasao = 1.7f;
		CapsuleCollider c = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
		c.center = new Vector3(0.16f, -0.18f, 0);
		c.radius = 0.26f;
		c.height = 1.75f;
		this.rbody = (Rigidbody)GetComponent(typeof(Rigidbody));
		baseOffset = new Vector3(0, 0, 0);
		GameObject skate = Resources.Load("Transportes/SkateVoador") as GameObject;
		this.meshTransporte = Object.Instantiate(skate, transform.position, Quaternion.identity);
		this.meshTransporte.transform.parent = this.transform;
		Vector3 posicao = this.meshTransporte.transform.position;
		posicao.y -= 1;
		meshTransporte.transform.position = posicao;
		Quaternion rotacao = this.meshTransporte.transform.rotation;
		Vector3 angulos = rotacao.eulerAngles;
		angulos.y = 90;
		rotacao.eulerAngles = angulos;
		meshTransporte.transform.rotation = rotacao;

		this.somMudarFaixa = Resources.Load("Audio/Transportes/AE006_hoverboard_mudando_faixa") as AudioClip;
		this.somPular = Resources.Load("Audio/Transportes/AE007_hoverboard_pulando") as AudioClip;
		meshTransporte.GetComponent<Animation>().Stop();
		
		base.Start();

	}
	
	public override void Animar () {
		// Looked up on first use and cached; while the lookup finds nothing, no crossfade happens
		// and the lookup is retried on the next call.
		if (!animacaoMussa) {
			animacaoMussa = this.meshPersonagem.GetComponent<Animation>();
		}
		
		if (animacaoMussa) {
			if (playerStatus.TemIma()){
				animacaoMussa.CrossFade ("no_tapete_com_ima", 0.15f);
			}
			else {
				animacaoMussa.CrossFade ("no_tapete");
			}
		}
	}

	public override void FixedUpdate() {
		
		// The jump request from Update is consumed here, so the force is applied in a physics step
		// and only once.
		if (this.pular){
			// A jump made while already rising faster than 3 gets the smaller 800 push, so
			// repeated jumps don't each add the full 1200.
			if (this.rbody.velocity.y > 3){
				this.rbody.AddForce (Vector3.up * 800);
			}else{
				this.rbody.AddForce (Vector3.up * 1200);
			}
			this.pular = false;
		}
		else if (this.transform.position.y < 1.5f){
			GetComponent<Rigidbody>().AddForce(Vector3.up * 80);
		}
		// Above y 4.5 vertical speed is zeroed each step, which caps the board's height; the
		// carpet has no such cap.
		if (this.transform.position.y > 4.5f){
			Vector3 velocidade = this.rbody.velocity;
			velocidade.y = 0;
			this.rbody.velocity = velocidade;
		}
	}

	public override void Update() {

		if (this.controlavel){
			InputMovimentacao tinput = this.GetInpt();
			
			switch(tinput){
				case InputMovimentacao.ESQUERDA:
					// Lanes sit at -1.5, 0 and 1.5: from 0, ESQUERDA sets 1.5, and a second press
					// fails 1.5 < 1.5 and does nothing, so the rider stays within the outer lanes.
					// DIREITA mirrors this.
					if (PlayerController.zDestino < 1.5f) {
						this.SetNovoZ(PlayerController.zDestino + 1.5f);
						this.TocarSom();
					}
				break;
				case InputMovimentacao.DIREITA:
					if (PlayerController.zDestino > -1.5f) {
						this.SetNovoZ(PlayerController.zDestino - 1.5f);
						this.TocarSom();
					}
				break;
				case InputMovimentacao.CIMA:
					Pular();
				break;
			}
		}
		
		//Mudança na velocidade das animações no tapete:
		if (animacaoMussa != null) {
			// Playback speed follows forward speed: at velocity.x 20 the states run at 20 / 10 +
			// 0.5 = 2.5, and at rest they still run at 0.5.
			animacaoMussa["no_tapete"].speed = GetComponent<Rigidbody>().velocity.x / 10 + 0.5f;
			animacaoMussa["no_tapete_com_ima"].speed = GetComponent<Rigidbody>().velocity.x / 10 + 0.5f;
		}
		
		// base.Update runs last, after the new lane and the jump request are set.
		base.Update();
	}
	
	protected override void Pular(){
		// The board passes 2 as an extra argument, while the carpet instead checks from a point
		// one unit below the player.
		if (this.PodePular(this.transform.position, 2)) {
			this.pular = true;
			this.TocarSomPulo();
		}
	}

}//Fim da Classe SkateVoadorController

[System.Serializable]
public class TapeteVoadorController : PlayerController {
			
	private Animation animacaoMussa;
	private Animation animacaoTapete;
	private AudioSource audioSrc;

	/// <summary>
	/// A pending jump is dropped on any control change, but only while this component is enabled.
	/// </summary>
	public override void SetControlavel(bool vl){
		base.SetControlavel(vl);
		if (this.enabled) { this.pular = false; }
	}
	
	public override void Start(){
		this.rotacionarTransporte = true;
		this.multiplicadorEvasao = 1.3f;
		CapsuleCollider c = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
		// The carpet keeps the collider radius and lifts the player 0.1 before the prefab is
		// placed, so the carpet spawns from the raised point.
		c.center = new Vector3(0, -0.26f, 0);
		c.height = 1.78f;
		this.transform.position += new Vector3(0, 0.1f, 0);
		GameObject tapete = Resources.Load("Transportes/TapeteVoador") as GameObject;
		this.meshTransporte = Object.Instantiate(tapete, transform.position, Quaternion.identity);
		this.meshTransporte.transform.parent = this.transform;
		Vector3 posicao = this.meshTransporte.transform.position;
		posicao.y -= 1;
		this.meshTransporte.transform.position = posicao;
		Quaternion rotacao = this.meshTransporte.transform.rotation;
		Vector3 angulos = rotacao.eulerAngles;
		angulos.y = 90;
		rotacao.eulerAngles = angulos;
		this.meshTransporte.transform.rotation = rotacao;

		this.somMudarFaixa = Resources.Load("Audio/Transportes/AE012_tapete_mudando_faixa") as AudioClip;
		this.somPular = Resources.Load("Audio/Transportes/AE013_tapete_pulando") as AudioClip;
		this.rbody = (Rigidbody)GetComponent(typeof(Rigidbody));
		base.Start();
		// Taken from the carpet prefab after base.Start; Update sets its volume every frame.
		this.audioSrc = meshTransporte.GetComponent<AudioSource>();
	}
	
	public override void Animar () {
		if (!animacaoMussa) {
			animacaoMussa = this.meshPersonagem.GetComponent<Animation>();
		}
		if (!animacaoTapete) {
			animacaoTapete = this.meshTransporte.GetComponent<Animation>();
		}
		
		// Crossfades wait until both the rider's and the carpet's Animation have been found.
		if (animacaoTapete && animacaoMussa) {
			if (playerStatus.TemIma()){
				animacaoMussa.CrossFade ("no_tapete_com_ima", 0.15f);
			}
			else {
				animacaoMussa.CrossFade ("no_tapete");
			}
		}
	}
	
	public override void FixedUpdate() {

		if (this.pular){
			// Unlike the board, every jump pushes the full 1200, whatever the current vertical
			// speed.
			this.rbody.AddForce (Vector3.up * 1200);
			this.pular = false;
		}
		else if (this.transform.position.y < 1.5f){
			GetComponent<Rigidbody>().AddForce(Vector3.up * 80);
		}
	}

	public override void Update() {

		if (this.controlavel){
			InputMovimentacao tinput = this.GetInpt();
			
			switch(tinput){
				case InputMovimentacao.ESQUERDA:
					if (PlayerController.zDestino < 1.5f) {
						this.SetNovoZ(PlayerController.zDestino + 1.5f);
						this.TocarSom();
					}
				break;
				case InputMovimentacao.DIREITA:
					if (PlayerController.zDestino > -1.5f) {
						this.SetNovoZ(PlayerController.zDestino - 1.5f);
						this.TocarSom();
					}
				break;
				case InputMovimentacao.CIMA:
					Pular();
				break;
			}
		}
		
		//Mudança na velocidade das animações no tapete:
		if (animacaoTapete != null && animacaoMussa != null) {
			animacaoTapete["voando"].speed = GetComponent<Rigidbody>().velocity.x / 10 + 0.5f;
			animacaoMussa["no_tapete"].speed = GetComponent<Rigidbody>().velocity.x / 10 + 0.5f;
			animacaoMussa["no_tapete_com_ima"].speed = GetComponent<Rigidbody>().velocity.x / 10 + 0.5f;
		}
		
		// Volume rises with height: at y 3 it is 3 / 12 = 0.25, and at y 12 it reaches 1.
		audioSrc.volume = transform.position.y / 12.0f;
		
		base.Update();
	}
	
	protected override void Pular(){
		if (this.PodePular(this.transform.position - new Vector3(0,1,0))) {
			this.pular = true;
			this.TocarSomPulo();
		}
	}

}//Fim da Classe TapeteVoadorController
