/*
 * Turns the player into a rocket-powered kibe vehicle. Start sizes the collider, attaches and
 * offsets the mesh, and looks up the child objects fogo1, fogo2 and Explosao. These must exist, or
 * the lookups fail. A jump needs both PodePular and a near-zero vertical speed. It raises the
 * pular flag for FixedUpdate and runs a half-second flame burst with louder, lower engine audio.
 * Update also eases any Z tilt back to level while subir is false. Morrer levels the vehicle,
 * detaches the explosion and fires its sound and particles.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class KibeTunadoController : PlayerController
{
    bool subir;
    
    TrailRenderer fogo1;
    TrailRenderer fogo2;
    GameObject explosao;
    
    // animações
    Animation animacaoMussa;
    
    AudioSource audioSrc;
    
    public override void Awake()
    {	
        // Stored in the inherited prefab field, which Start instantiates.
        prefab = Resources.Load("Transportes/KibeTunado") as GameObject;
    }
    
    public override void Start()
    {
        rotacionarTransporte = true;
        multiplicadorEvasao = 1.65f;
        
        CapsuleCollider collider = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
        collider.center = new Vector3(-0.13f, -0.47f, 0);
        collider.height = 1.85f;
        
        transform.position = new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z);
        meshTransporte = UnityEngine.Object.Instantiate(prefab, transform.position, Quaternion.identity);
        meshTransporte.transform.parent = transform;
        
        meshTransporte.transform.position = new Vector3(meshTransporte.transform.position.x + 0.02f, meshTransporte.transform.position.y, meshTransporte.transform.position.z);
        // Two separate world-space nudges: 0.02 forward on X, then 0.78 down on Y.
        meshTransporte.transform.position = new Vector3(meshTransporte.transform.position.x, meshTransporte.transform.position.y - 0.78f, meshTransporte.transform.position.z);
        Quaternion rotacao = meshTransporte.transform.rotation;
        Vector3 angulos = rotacao.eulerAngles;
        angulos.y = 90;
        rotacao.eulerAngles = angulos;
        
        meshTransporte.transform.rotation = rotacao;
        
    	rbody = (Rigidbody) GetComponent (typeof(Rigidbody));
    	    	
    	baseOffset = new Vector3(0, -1.6f, 0);
    	
    	fogo1 = (TrailRenderer)meshTransporte.transform.Find("fogo1").GetComponent(typeof(TrailRenderer));
    	fogo2 = (TrailRenderer)meshTransporte.transform.Find("fogo2").GetComponent(typeof(TrailRenderer));
    	explosao = meshTransporte.transform.Find("Explosao").gameObject;
    	
    	somMudarFaixa = Resources.Load("Audio/Transportes/AE004_quibe_mudando_faixa") as AudioClip;
    	
    	base.Start();
    	
    	// Taken from the instantiated mesh, so it can only be read after that mesh exists.
    	// LiberarFogo and DesligarFogo use it.
    	audioSrc = meshTransporte.GetComponent<AudioSource>();
    }
    
    /// <summary>
    /// Turns the flames on and sets volume 1 and pitch 0.75. After 0.5 seconds it restores the idle
    /// settings of volume 0.5 and pitch 0.9.
    /// </summary>
    public virtual IEnumerator LiberarFogo()
    {
        fogo1.enabled = true;
        fogo2.enabled = true;
        audioSrc.volume = 1;
        audioSrc.pitch = 0.75f;
        
        yield return new WaitForSeconds(0.5f);
        
        DesligarFogo();
    }
    
    public virtual void DesligarFogo()
    {
        fogo1.enabled = false;
        fogo2.enabled = false;
        audioSrc.volume = 0.5f;
        audioSrc.pitch = 0.9f;
    }
    
    public override void Animar()
    {
        // faz as animações e sons
        if(!animacaoMussa) animacaoMussa = meshPersonagem.GetComponent<Animation>();
        if(animacaoMussa){
            if(playerStatus.TemIma()) animacaoMussa.CrossFade("no_kibe_tunado_com_ima", 0.15f);
            else animacaoMussa.CrossFade("no_kibe_tunado");
        }
    }
    
    protected override void Pular()
    {
        if(PodePular(transform.position)){
        	// The cast truncates toward zero, so any vertical speed strictly between -1 and 1
        	// allows a jump. For example, 0.9 becomes 0 and a jump is allowed, while -1.2 becomes
        	// -1 and it is refused.
        	if((int)rbody.velocity.y == 0){
        		pular = true;
        		StartCoroutine(LiberarFogo());
        	}
        }
    }
    
    public override void Morrer(){
    	subir = false;
    	
    	Quaternion rotacao = transform.rotation;
    	Vector3 angulos = rotacao.eulerAngles;
    	angulos.z = 0;
    	rotacao.eulerAngles = angulos;
    	
    	transform.rotation = rotacao;
    	
    	// Detaching keeps the explosion where the vehicle died, so its effects don't follow the
    	// player object.
    	explosao.transform.parent = null;
    	
    	AudioSource.PlayClipAtPoint(explosao.GetComponent<AudioSource>().clip, explosao.transform.position, 0.75f);    	
    	explosao.GetComponent<ParticleEmitter>().Emit();
    }

    public override void Update()
    {
        if(controlavel)
        {
            switch(GetInpt())
            {
                case InputMovimentacao.ESQUERDA:
                    if(zDestino >= 1.5f) break;
                    
                    SetNovoZ(zDestino + 1.5f);
                    TocarSom();
                    break;
                case InputMovimentacao.DIREITA:
                    if(zDestino <= -1.5f) break;
                    
                    SetNovoZ(zDestino - 1.5f);
                    TocarSom();   
                    break;
                case InputMovimentacao.CIMA:
                    Pular();
                    break;
            }
        }
        
        if(!subir)
        {
			// Unity reports Euler angles in the range 0 to 360, so any tilt at all reads as
			// greater than 0.
			if(transform.rotation.eulerAngles.z > 0){
				Quaternion alvo = new Quaternion();
				Vector3 angulos = alvo.eulerAngles;
				angulos.z = 0;
				alvo.eulerAngles = angulos;
				
				// Each frame moves 3.5 × deltaTime of the way toward level. At 60 fps that is
				// about 0.058 per frame, so the tilt eases out rather than snapping.
				transform.rotation = Quaternion.Lerp(transform.rotation, alvo, Time.deltaTime * 3.5f);
			}
        }

	    if(animacaoMussa)
	    {
	        animacaoMussa["no_kibe_tunado"].speed = GetComponent<Rigidbody>().velocity.x / 10 + 0.5f;
	        animacaoMussa["no_kibe_tunado_com_ima"].speed = GetComponent<Rigidbody>().velocity.x / 10 + 0.5f;
	    }
	    
    	base.Update();
    }

    public override void FixedUpdate()
    {
        if(pular){
        	rbody.AddForce(Vector3.up * 1200);
            pular = false;
        }
        
        base.FixedUpdate();
    }
}
