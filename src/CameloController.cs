/*
 * Turns the player into a camel rider. Awake loads the camel prefab. Start then resizes the
 * collider, lifts the player, attaches a rotated camel mesh as a child, sets the sounds and
 * ground-probe offset, and calls the base Start. If a skeleton joint is found, the rider mesh is
 * moved onto it, and Morrer puts it back. Update turns input into lane changes or jumps and ties
 * animation speed to forward velocity. Pular only raises a flag; FixedUpdate applies the force.
 */
using System;
using UnityEngine;

[Serializable]
public class CameloController : PlayerController
{
    protected GameObject camelo;
    
    Transform parentNormal;
    /// <summary>
    /// Saved before the rider is reparented, so Morrer can restore the original local pose.
    /// </summary>
    Vector3 meshPersonagemLocalPosIni;
    /// <summary>
    /// Set only when the rider was moved onto the joint; Morrer checks it before undoing that move.
    /// </summary>
    bool alterouParent;
    
    // animações
    Animation animacaoMussa;
    Animation animacaoCamelo;
    
    public override void Awake()
    {	
        camelo = Resources.Load("Transportes/Camelo") as GameObject;
    }
    
    public override void Start()
    {
        rotacionarTransporte = true;
        multiplicadorEvasao = 1.15f;
    	   
        CapsuleCollider collider = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
        collider.center = new Vector3(0.16f, -1.2f, 0);
        collider.height = 2.6f;

        transform.position = new Vector3(transform.position.x, transform.position.y + 1.45f, transform.position.z);
        meshTransporte = UnityEngine.Object.Instantiate(camelo, transform.position, Quaternion.identity);
        meshTransporte.transform.parent = transform;
        
        // The local Y is set first and the world X shift comes after, so the shift is applied
        // after the mesh is already placed under the player.
        meshTransporte.transform.localPosition = new Vector3(meshTransporte.transform.localPosition.x, -2.5f, meshTransporte.transform.localPosition.z);	
        meshTransporte.transform.position = new Vector3(meshTransporte.transform.position.x + 0.4f, meshTransporte.transform.position.y, meshTransporte.transform.position.z);
        Quaternion rotacao = meshTransporte.transform.rotation;
        Vector3 angulos = rotacao.eulerAngles;
        angulos.y = 90;
        rotacao.eulerAngles = angulos;

        meshTransporte.transform.rotation = rotacao;
        
    	rbody = (Rigidbody) GetComponent (typeof(Rigidbody));
        
    	somMudarFaixa = Resources.Load("Audio/Transportes/AE008_camelo_mudando_faixa") as AudioClip;
    	somPular = Resources.Load("Audio/Transportes/AE009_camelo_pulando") as AudioClip;
    	
    	// Point used for the jump and ground checks, 1.6 units below the player's pivot.
    	baseOffset = new Vector3(0, -1.6f, 0);
        base.Start();
    	
    	// pega a mussarela se tiver
    	GameObject junta = GameObject.Find("Skeleton_Joint (5)");
    	if(junta){
    		meshPersonagemLocalPosIni = meshPersonagem.transform.localPosition;
    		parentNormal = meshPersonagem.transform.parent;
    		// Assigning a parent keeps the world position, so the rider stays where it was and
    		// only gets the small lift on the next line.
    		meshPersonagem.transform.parent = junta.transform;
    		
    		meshPersonagem.transform.position = new Vector3(meshPersonagem.transform.position.x, meshPersonagem.transform.position.y + 0.1f, meshPersonagem.transform.position.z);
    		
    		alterouParent = true;
    	}
    }

    public override void Update()
    {
        if(controlavel)
        {
            switch(GetInpt())
            {
                case InputMovimentacao.ESQUERDA:
                    // Each press moves 1.5 units, and the target may never go past +1.5 or -1.5.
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
        
        if(animacaoCamelo && animacaoMussa)
        {
	        // The speed scales with forward velocity. At rest it is 0.5. At velocity.x = 10 it is
	        // 10/10 + 0.5 = 1.5.
	        animacaoCamelo["correndo"].speed = rbody.velocity.x / 10 + 0.5f;
	        animacaoMussa["no_camelo"].speed = rbody.velocity.x / 10 + 0.5f;
	        animacaoMussa["no_camelo_com_ima"].speed = rbody.velocity.x / 10 + 0.5f;
	    }
	    
    	base.Update();
    }

    public override void FixedUpdate()
    {
        if(pular){
        	// The force is applied in the physics step, and the flag is cleared so each jump
        	// request pushes only once.
        	rbody.AddForce(Vector3.up * 1200);
            pular = false;
        }
        
        base.FixedUpdate();
    }

    public override void Animar()
    {
        // faz as animações e sons
        if(!animacaoMussa) animacaoMussa = meshPersonagem.GetComponent<Animation>();
        if(!animacaoCamelo) animacaoCamelo = meshTransporte.GetComponent<Animation>();
        if(animacaoCamelo && animacaoMussa)
        {
            if(playerStatus.TemIma()) animacaoMussa.CrossFade("no_camelo_com_ima", 0.15f);
            else animacaoMussa.CrossFade("no_camelo");
            
            animacaoCamelo.Play("correndo");
        }
    }
    
    protected override void Pular()
    {
        if(PodePular(transform.position + baseOffset)){
            animacaoCamelo.CrossFade("pulo");
            animacaoMussa.CrossFade("no_camelo_pulando");
            
            pular = true;

            TocarSomPulo();
        }
    }

    public virtual void OnCollisionEnter(Collision c)
    {
        if(controlavel && meshPersonagem != null)
            if(c.contacts[0].normal.y > 0)
                if(!animacaoCamelo.IsPlaying("correndo"))
                    if(NoChao(transform.position + baseOffset))
                        Animar();
    }
    
    public override void Morrer()
    {
        if(alterouParent)
        {
            // Restores the parent and local position saved in Start.
            meshPersonagem.transform.parent = parentNormal;
            meshPersonagem.transform.localPosition = meshPersonagemLocalPosIni;
        }
    }
}
