using UnityEngine;
using System.Collections;

/// <summary>
/// Player controller for the running hero. Lane changes are refused while a bounce is in progress,
/// and a death freezes all input, physics and animation until control is given back.
/// </summary>
[System.Serializable]
public class QualarioController : PlayerController
{
    bool morreu;

    AudioSource audioPegadas;
    Animation animacao;

    bool animandoTrocaFaixa;

    /// <summary>
    /// Clearing the death flag only when the component is enabled keeps a disabled controller
    /// frozen even after control is restored.
    /// </summary>
    public override void SetControlavel(bool vl){
        base.SetControlavel(vl);
        //volta a se mexer caso morrido
        if(morreu && enabled){
            morreu = false;
            // Discards any jump that was queued before death so the revived hero does not leap
            // straight away.
            pular = false;
        }
    }

	public override void Start () 
	{	
        //evita que o personagem fique torto quando controlado por outro transporte
        transform.rotation = Quaternion.identity;
        
		multiplicadorEvasao = 1;

        //editando transporte
        CapsuleCollider c = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
        // Collider shape is set in code, so it overrides whatever the prefab carries; the cloud
        // mount sets its own values.
        c.center = new Vector3(0.16F, -0.18F, 0);
        c.radius = 0.26F;
        c.height = 1.75F;

		//pegando falasQualario
		falasQualario = (FalasQualario)GetComponent(typeof(FalasQualario));

		pular = false;

		//som estatico usado como som da movimentacao
		somMudarFaixa = (Resources.Load("Audio/Mudar_Faixa") as AudioClip);

		// Must run after falasQualario is fetched, because base.Start calls Animar and may
		// trigger speech.
		base.Start();

        // rbody is assigned after base.Start, so anything base.Start reaches that reads rbody sees
        // the previous value.
        rbody = (Rigidbody)GetComponent(typeof(Rigidbody));
	}

    protected override void Pular(){
        if(morreu)return;
        //soh pode pular quando estiver no chao
        if(PodePular(transform.position))
        //verifica se não está caindo, caso esteja significa que não está pisando em nada (velocidade = -2), no chao é = 0
        if((int)rbody.velocity.y == 0){
            pular = true;
            AnimacaoPulo();
            falasQualario.Falar(TipoDeFalaQualario.PULAR);
        }
    }

	// Update is called once per frame
	public override void Update () 
	{
        if(morreu)return;
        if(!audioPegadas && meshPersonagem)
            audioPegadas = (AudioSource)meshPersonagem.GetComponent(typeof(AudioSource));

		if(controlavel){
			InputMovimentacao inpt = GetInpt();

            switch(inpt){
                case InputMovimentacao.ESQUERDA:
                    // Lanes sit at z = -1.5, 0 and 1.5. Left adds 1.5, so from 1.5 there is no
                    // lane further left.
                    if(zDestino >= 1.5F || rebateu)break;
                        SetNovoZ(zDestino+1.5F);
						TocarSom();
                        StartCoroutine(AnimSaltoEsquerda());
                    break;
                case InputMovimentacao.DIREITA:
                    if(zDestino <= -1.5F || rebateu)break;
                        SetNovoZ(zDestino-1.5F);
						TocarSom();
                        StartCoroutine(AnimSaltoDireita());
                    break;
                case InputMovimentacao.CIMA:
                    Pular();
                    break;
            }
        }

        if(rbody.velocity.y < -1)
            animacao.CrossFade("caindo");

        //edita velocidade da animacao de correndo de acordo com a velocidade atual do personagem (tenta compensar os problemas de velocidade quando se usa o ima)
        if(animacao.IsPlaying("correndo") || animacao.IsPlaying("correndo_com_ima")){
            // Playback speed scales with forward speed. For example, a velocity.x of 40 gives
            // normal speed 1 and 20 gives half speed.
            animacao["correndo_com_ima"].speed = (rbody.velocity.x)/40;
            animacao["correndo"].speed = (rbody.velocity.x)/40;
        }

		// Base Update runs last so it sees the zDestino just set by this frame's input.
		base.Update();
	}

    public override void FixedUpdate () {
        if(morreu)return;

        if(pular){
            // The jump is applied in FixedUpdate because forces on a Rigidbody belong to the
            // physics step. Clearing pular makes it a one-shot impulse.
            rbody.AddForce(Vector3.up*1200);
            pular = false;
        }

        base.FixedUpdate();
    }

    public override void Animar(){
        StartCoroutine(Animar(false));
    }

    public virtual IEnumerator Animar(bool naFila){
        if(morreu)yield break;
        //caso a animacao esteja indisponível, tenta encontrar novamente
        if(!animacao && meshPersonagem)
            animacao = (Animation)meshPersonagem.GetComponent(typeof(Animation));

		// Only switches to the running animation when a ray finds ground within 1.5 units, so a
		// jump or fall animation is not cut off in mid-air.
		if(NoChao(transform.position)){
            if(naFila)
                yield return new WaitForSeconds(0.09F);
			if(playerStatus.TemIma())
				animacao.CrossFade("correndo_com_ima");
			else
				animacao.CrossFade("correndo");
		}
    }

    public virtual IEnumerator AnimSaltoEsquerda(){
        // Snapshots the target lane. If another left move raises zDestino during the wait, the
        // running animation is not restarted on top of the new leap.
        float zDestinoAnterior = zDestino;
        // Only one lane-change animation runs at a time; overlapping requests are dropped.
        if(animandoTrocaFaixa)yield break;
        animandoTrocaFaixa = true;
        
        animacao.CrossFade("salto_esquerda",0.05F);
        yield return new WaitForSeconds(0.1F);
        //caso não tenha tido mudanças na faixa ao realizar a animação
        if(zDestinoAnterior >= zDestino){
            Animar();
        }
        animandoTrocaFaixa = false;
        
    }

    public virtual IEnumerator AnimSaltoDireita(){
        float zDestinoAnterior = zDestino;
        if(animandoTrocaFaixa)yield break;
        animandoTrocaFaixa = true;
        
        animacao.CrossFade("salto_direita",0.05F);
        yield return new WaitForSeconds(0.1F);
        //caso não tenha tido mudanças na faixa ao realizar a animação
        if(zDestinoAnterior <= zDestino){
            Animar();
        }
        animandoTrocaFaixa = false;
    }
    
	/// <summary>
	/// Any contact while grounded and controllable restarts the running animation.
	/// </summary>
	public virtual void OnCollisionEnter(Collision c){
        if(morreu)return;
		//garante que sempre que esteja em contato com  o chao ta correndo, mesmo sabendo que essa forma nao eh tão bonita
		if(controlavel && meshPersonagem != null && NoChao(transform.position))
			Animar();
	}

    public override void Reviver(){
        if(meshPersonagem)
            animacao.CrossFade("revivendo");
    }

    public override void Morrer(){
        morreu = true;
        if(meshPersonagem)
            animacao.CrossFade("morto");
    }

    public virtual void AnimacaoPulo(){
        // Range(0,2) on ints returns 0 or 1, giving an even split between the two jump animations.
        int sorteio = UnityEngine.Random.Range(0,2);

        if (sorteio == 1)
            animacao.CrossFade("pulando",0.15F);
        else
            animacao.CrossFade("pulando_mortal",0.15F);
    }
}
