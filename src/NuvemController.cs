/*
 * Runs the player while riding a cloud. Start reshapes the capsule collider, lifts the body 0.55
 * and spawns the cloud mesh as a child, loads the lane-change and jump clips, then calls the base
 * Start. Each frame, Update turns input into lane changes of 1.5 or a jump request, scales
 * animation speed and audio volume, and then lets the base Update run the shared lane
 * interpolation. FixedUpdate applies a queued jump impulse, or a small lift while below height 2.
 * Morrer detaches the glow object and plays its sound and particles.
 */
using UnityEngine;

[System.Serializable]
public class NuvemController : PlayerController
{
    GameObject brilho;
    Animation animacaoMussa;

    AudioSource audioSrc;

    public override void Start(){
        // Makes the base Update tilt the cloud and the character toward the target lane while a
        // lane change is running.
        rotacionarTransporte = true;

        // The base step becomes 2*deltaTime*1.5, so a lane change takes about a third of a second
        // instead of half a second.
        multiplicadorEvasao = 1.5F;
		
        //editando transporte
        CapsuleCollider c = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
        c.center = new Vector3(0.12F, -0.42F, 0);
        c.height =  2.33F;
        
        //mesh do transporte
        GameObject nuvemObj = (Resources.Load("Transportes/Nuvem") as GameObject);
    	// The body is raised before the cloud is spawned at its position. The cloud is then moved
    	// 1 down and 0.19 back from that point.
    	transform.position = new Vector3(transform.position.x, transform.position.y+0.55F, transform.position.z);
		meshTransporte = UnityEngine.Object.Instantiate(nuvemObj, transform.position, Quaternion.identity);
		meshTransporte.transform.parent = transform;
        meshTransporte.transform.position = new Vector3(meshTransporte.transform.position.x, meshTransporte.transform.position.y-1F, meshTransporte.transform.position.z);
        meshTransporte.transform.position = new Vector3(meshTransporte.transform.position.x-0.19F, meshTransporte.transform.position.y, meshTransporte.transform.position.z);
        meshTransporte.transform.rotation = Quaternion.Euler(meshTransporte.transform.rotation.eulerAngles.x, 90, meshTransporte.transform.rotation.eulerAngles.z);

		//pegando prefab do brilho
		brilho = GameObject.Find("Brilho").gameObject;

		//som estatico usado como som da movimentacao
		somMudarFaixa = (Resources.Load("Audio/Transportes/AE010_nuvem_mudando_faixa") as AudioClip);
		somPular = (Resources.Load("Audio/Transportes/AE011_nuvem_pulando") as AudioClip);

        // Needed by FixedUpdate and by the base Update's MovePosition.
        rbody = (Rigidbody)GetComponent(typeof(Rigidbody));

        // Must run after meshTransporte exists, so the base Start can pick a speech sound from the
        // cloud's SonsPontuais.
        base.Start();

        // Taken from the spawned cloud prefab. Update writes its volume every frame.
        audioSrc = meshTransporte.GetComponent<AudioSource>();
	}

    public override void Animar(){
        // Fetched lazily because meshPersonagem is only found inside the base Start.
        if(!animacaoMussa)
            animacaoMussa = meshPersonagem.GetComponent<Animation>();
        if(animacaoMussa)
            if(playerStatus.TemIma())
                animacaoMussa.CrossFade("na_nuvem_com_ima", 0.15F);
            else
                animacaoMussa.CrossFade("na_nuvem");
    }
	// Update is called once per frame
	public override void Update () 
	{
		if(controlavel){
			InputMovimentacao inpt = GetInpt();

            switch(inpt){
                case InputMovimentacao.ESQUERDA:
                    // 1.5 is the leftmost lane. From 0, left goes to 1.5; at 1.5 the input is
                    // ignored.
                    if(zDestino >= 1.5F)break;
                        SetNovoZ(zDestino+1.5F);
                        TocarSom();
                    break;
                case InputMovimentacao.DIREITA:
                    if(zDestino <= -1.5F)break;
                        SetNovoZ(zDestino-1.5F);
                        TocarSom();
                    break;
                case InputMovimentacao.CIMA:
                    Pular();
                    break;
            }
        }

        if(animacaoMussa){
            //edita a velocidade da animacao de acordo com a velocidade atual do personagem (tenta compensar o problema das velocidades)
            animacaoMussa["na_nuvem"].speed = (GetComponent<Rigidbody>().velocity.x)/10+0.5f;
            animacaoMussa["na_nuvem_com_ima"].speed = (GetComponent<Rigidbody>().velocity.x)/10+0.5f;
        }
        // Volume follows height: at y = 6 it is 0.5.
        audioSrc.volume = transform.position.y/12;
		// Runs after SetNovoZ, so a new target starts interpolating in the same frame.
		base.Update();
	}

    public override void FixedUpdate () {
        if(pular){
            // The flag is cleared, so each jump request gives exactly one 1200 push in a single
            // physics step.
            rbody.AddForce(Vector3.up*1200);
            pular = false;
        }

        else if(transform.position.y < 2)
            GetComponent<Rigidbody>().AddForce(Vector3.up*80);
    }

    public override void Morrer(){
        if(brilho){
            // Unparented so the glow stays in the world apart from the player.
            brilho.transform.parent = null;
            AudioSource audioBrilho = (AudioSource)brilho.GetComponent(typeof(AudioSource));
            if(audioBrilho)
                AudioSource.PlayClipAtPoint(audioBrilho.clip, GameManager.GetCamera().transform.position, 1);
            ParticleEmitter partEm = (ParticleEmitter)brilho.GetComponent(typeof(ParticleEmitter));
            if(partEm)
                partEm.Emit();
        }
    }

    protected override void Pular(){
        // Uses a 2-unit downward ray instead of the default 1.5. It fails when the ray hits
        // nothing or hits an object tagged Obstaculo.
        if(PodePular(transform.position,2)){
            pular = true;
			TocarSomPulo();
        }
    }
}
