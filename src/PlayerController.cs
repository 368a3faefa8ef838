/*
 * Drives lane-based movement across three lanes at z = -1.5, 0 and 1.5. The target lane and the
 * progress toward it live in static fields that every controller instance shares, and Resetar
 * clears them. Subclasses read GetInpt (arrow keys or a one-finger swipe), set a target with
 * SetNovoZ, and call base.Update, which advances the progress at a rate that depends on whether
 * the move is a normal change, a bounce from Rebater or a correction back inside the limits, and
 * snaps to the lane when the progress reaches 1. Start needs any transport mesh to be spawned
 * first, and it ends by calling Animar.
 */
using UnityEngine;

[System.Serializable]
public class PlayerController : MonoBehaviour
{
    //controladores
    protected bool controlavel;
    private GameManager gameManager;
    protected PlayerStatus playerStatus;

    // miscelaneas
    protected float tempoMaxDoTouch;
    protected float tempoDoTouch;
    protected float multiplicadorEvasao;
    protected GameObject prefab;
    protected GameObject meshPersonagem;
    protected GameObject meshTransporte;
    protected bool rotacionarTransporte; //flag para quando, ao trocar de faixa, o transporte nao deve se rotacionar
    protected FalasQualario falasQualario;

    //touch
    Vector2 posInicialTouch;

    //estado compartilhado da troca de faixa
    protected static float zDestino;
    /// <summary>
    /// mudarFaixa stays true while moving toward zDestino. Update clears it together with rebateu
    /// and foraDosLimites when the lane is reached.
    /// </summary>
    protected static bool mudarFaixa;
    /// <summary>
    /// Set by Rebater. GetInpt ignores input while it is set.
    /// </summary>
    protected static bool rebateu;
    /// <summary>
    /// Set by Update when z goes past ±1.51. It also blocks input and speeds up the return.
    /// </summary>
    protected static bool foraDosLimites;
    /// <summary>
    /// Progress from 0 to 1. SetNovoZ resets it to 0 and Update adds a per-frame step.
    /// </summary>
    protected static float interpolacaoFaixa;

    //pulo
    protected bool pular;
    protected Rigidbody rbody;
    protected Vector3 baseOffset;


    //mobile delay
    bool finalizouSwipe;
    
    //sons estaticos
    protected AudioClip somMudarFaixa;
    protected AudioClip somPular;



    //construtor
    public PlayerController(){
        // Defaults. Subclasses may replace multiplicadorEvasao in their Start.
        tempoMaxDoTouch = 1F;
        multiplicadorEvasao = 1;
    }

    //métodos
    static public void Resetar(){
        // Static, so it clears the shared state for every controller. Afterwards the target is the
        // middle lane and nothing is moving.
        zDestino = 0;
        mudarFaixa = false;
        rebateu = false;
        foraDosLimites = false;
        interpolacaoFaixa = 0;
    }
    public virtual InputMovimentacao GetInpt(){
        // While a bounce or an out-of-bounds correction runs, it returns the enum's zero value so
        // the correction can't be interrupted.
        if(foraDosLimites || rebateu)return 0;

        KeyCode inputEsq =  KeyCode.LeftArrow;
        KeyCode inputDir =  KeyCode.RightArrow;
        KeyCode inputCima =  KeyCode.UpArrow;

        // GetKeyDown is true only on the frame of the press. Left is checked before right, and
        // right before up.
        if(Input.GetKeyDown(inputEsq))
            return InputMovimentacao.ESQUERDA;
        if(Input.GetKeyDown(inputDir))
            return InputMovimentacao.DIREITA;
        if(Input.GetKeyDown(inputCima))
            return InputMovimentacao.CIMA;
        
       // Only the first touch is read.
       if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            //Toque no qual inicia o toque, normalmente eh quando realiza um gesto
            if(touch.phase == TouchPhase.Began){
                // A new touch records its start and re-arms the one-gesture-per-touch flag.
                posInicialTouch = touch.position;
                finalizouSwipe = false;
            }
            else{
                
                float distancia = UnityEngine.Vector2.Distance(posInicialTouch, touch.position);
                //Swipe
				if(!finalizouSwipe && (distancia > 30 || touch.phase == TouchPhase.Ended)){
                    finalizouSwipe = true;
                    float dX = UnityEngine.Mathf.Abs(touch.position.x - posInicialTouch.x),
                          dY = UnityEngine.Mathf.Abs(touch.position.y - posInicialTouch.y);
                    if(dX > dY){
                        if(posInicialTouch.x > touch.position.x)
                            return InputMovimentacao.ESQUERDA;
                        else
                            return InputMovimentacao.DIREITA;
                    }else{
                        // Only upward vertical swipes count. A downward swipe falls through to the
                        // zero value.
                        if(posInicialTouch.y < touch.position.y)
                            return InputMovimentacao.CIMA;
                    }
                }
            }
        }
        return 0;
     }

    public virtual void Awake(){}
    public virtual void Start(){
        //referencias caso nenhum erro mude o rumo da historia
        playerStatus = (PlayerStatus) GetComponent(typeof(PlayerStatus));

        PlayerInfo.SetPlayerController(this);

        //muda a rotacao da mesh para que fique de frente pro jogador, ao inves do lado
        meshPersonagem = transform.Find("qualario").gameObject;
        // Yaw 90 is the neutral facing that Update returns both meshes to after each lane change.
        meshPersonagem.transform.rotation = Quaternion.Euler(meshPersonagem.transform.rotation.eulerAngles.x, 90, meshPersonagem.transform.rotation.eulerAngles.z);
        // Set only when a subclass spawned a transport before calling this Start.
        if(meshTransporte)
        {
            SonsPontuais sonsDoTransporte = (SonsPontuais)meshTransporte.GetComponent(typeof(SonsPontuais));
            if(sonsDoTransporte)
            {
                FalasQualario.GetInstance().FalarImediatamenteSomEspecifico(sonsDoTransporte.SorteiaSom());
            }

        }

        // Called last, so overrides can use meshPersonagem and playerStatus.
        Animar();
    }
    public virtual void TocarSom(){
		// Clips that were not loaded are skipped. Playback happens at the camera position.
		if(somMudarFaixa)
        AudioSource.PlayClipAtPoint(somMudarFaixa, GameManager.GetCamera().transform.position, 1);
    }
	public virtual void TocarSomPulo(){
		if(somPular)
        AudioSource.PlayClipAtPoint(somPular, GameManager.GetCamera().transform.position, 1);
    }
    public virtual void Animar(){

    }
    public virtual bool Controlavel(){
        return controlavel;
    }
    public virtual void SetControlavel(bool vl){
        controlavel = vl;
    }

	// SetNovoZ ----------------------------------------------------------------------------------
    public virtual void SetNovoZ(float vl){
        // Each call restarts the interpolation from the current position toward the new target.
        zDestino = vl;
        interpolacaoFaixa = 0;
        mudarFaixa = true;
    }
	// -------------------------------------------------------------------------------------------

    public virtual void Update(){
        // se esta mudando de faixa
        if(mudarFaixa){
            
            // troca o tabanho do passo
            if(foraDosLimites){
                // Corrections run at 10 per second (about 0.1 s), bounces at 5, and normal changes
                // at 2 times multiplicadorEvasao (0.5 s at 1).
                interpolacaoFaixa += 10*Time.deltaTime;
            }else if(rebateu)
                interpolacaoFaixa += 5*Time.deltaTime;
            else
                interpolacaoFaixa += 2*Time.deltaTime*multiplicadorEvasao;
            
            // chegou na faixa correta
            if(interpolacaoFaixa >= 1){
                // Snaps exactly onto the lane and clears every flag, which lets input through
                // again.
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, zDestino);
                mudarFaixa = false;     rebateu = false;    foraDosLimites = false;
                if(rotacionarTransporte){
                    meshTransporte.transform.rotation = Quaternion.Euler(meshTransporte.transform.rotation.eulerAngles.x, 90, meshTransporte.transform.rotation.eulerAngles.z);
                    meshPersonagem.transform.rotation = Quaternion.Euler(meshPersonagem.transform.rotation.eulerAngles.x, 90, meshPersonagem.transform.rotation.eulerAngles.z);
                }
            }
            // nao chegou ainda, movimentar
            else{
                // The lerp starts from the current z, not the start z, so motion eases out. From 0
                // toward 1.5, t = 0.1 gives 0.15; the next frame, t = 0.2 gives 0.15 + 0.2*1.35 =
                // 0.42.
                Vector3 destino = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Mathf.Lerp(gameObject.transform.position.z, zDestino, interpolacaoFaixa));
                // Moved through the Rigidbody so the change goes through physics.
                rbody.MovePosition(destino);
                if(rotacionarTransporte){
                    // During the first half, the cloud yaws toward 70 when heading to higher z or
                    // toward 110 when heading to lower z. During the second half it returns to 90.
                    // The character copies the transport's current yaw.
                    if(interpolacaoFaixa < 0.5f){
                        //indo pra esquerda
                        if(zDestino > gameObject.transform.position.z){
                            meshTransporte.transform.rotation = Quaternion.Euler(meshTransporte.transform.rotation.eulerAngles.x,
                                                                            Mathf.Lerp(meshTransporte.transform.rotation.eulerAngles.y, 70, interpolacaoFaixa),
                                                                            meshTransporte.transform.rotation.eulerAngles.z);
                            meshPersonagem.transform.rotation = Quaternion.Euler(meshPersonagem.transform.rotation.eulerAngles.x,
                                                                            Mathf.Lerp(meshTransporte.transform.rotation.eulerAngles.y, 70, interpolacaoFaixa),
                                                                            meshPersonagem.transform.rotation.eulerAngles.z);
                        // indo pra direita
                        }else{
                            meshTransporte.transform.rotation = Quaternion.Euler(meshTransporte.transform.rotation.eulerAngles.x,
                                                                            Mathf.Lerp(meshTransporte.transform.rotation.eulerAngles.y, 110, interpolacaoFaixa),
                                                                            meshTransporte.transform.rotation.eulerAngles.z);
                            meshPersonagem.transform.rotation = Quaternion.Euler(meshPersonagem.transform.rotation.eulerAngles.x,
                                                                            Mathf.Lerp(meshTransporte.transform.rotation.eulerAngles.y, 110, interpolacaoFaixa),
                                                                            meshPersonagem.transform.rotation.eulerAngles.z);
                        }
                    }else{
                        // t - 0.5 restarts the blend back toward 90 from 0 across the second half.
                        meshTransporte.transform.rotation = Quaternion.Euler(meshTransporte.transform.rotation.eulerAngles.x,
                                                                            Mathf.Lerp(meshTransporte.transform.rotation.eulerAngles.y, 90, interpolacaoFaixa-0.5f),
                                                                            meshTransporte.transform.rotation.eulerAngles.z);
                        meshPersonagem.transform.rotation = Quaternion.Euler(meshPersonagem.transform.rotation.eulerAngles.x,
                                                                            Mathf.Lerp(meshTransporte.transform.rotation.eulerAngles.y, 90, interpolacaoFaixa-0.5f),
                                                                            meshPersonagem.transform.rotation.eulerAngles.z);
                    }
                }
            }
        }

        //checa se esta fora dos limites das faixas (mais ou menos 1.5)
        if(transform.position.z > 1.51F){
            // A 0.01 tolerance past the outer lanes. Past it, the body is pulled back to the edge
            // lane at the fast rate. This check runs every frame, after the interpolation.
            foraDosLimites = true;
            SetNovoZ(1.5F);
        }
        else
            if(transform.position.z < -1.51F){
                foraDosLimites = true;
                SetNovoZ(-1.5F);
            }
    }

    public virtual void FixedUpdate () {

    }

    public virtual bool NoChao(Vector3 basePos){
		// Default ray length of 1.5.
		return NoChao(basePos, 1.5F);
    }
    public virtual bool NoChao(Vector3 basePos, float dist){
        // Any collider within dist straight below counts as ground.
        return Physics.Raycast(basePos, Vector3.down, dist);

    }
    public virtual bool PodePular(Vector3 basePos){
        return PodePular(basePos, 1.5F);
    }
    public virtual bool PodePular(Vector3 basePos, float dist){
        RaycastHit col;

        bool podePular = Physics.Raycast(basePos, Vector3.down, out col, dist);

        // False when the ray hits nothing or hits an object tagged Obstaculo.
        return podePular && !col.collider.gameObject.CompareTag("Obstaculo");

    }
    /// <summary>
    /// Empty here. Subclasses queue the jump, and their FixedUpdate applies it.
    /// </summary>
    protected virtual void Pular(){
        
    }
    public virtual void Morrer(){
    }
	public virtual void Reviver(){
    }
    public virtual void Rebater(Vector3 posContato){

        // Only one bounce at a time. Update clears the flag when the lane is reached.
        if(!rebateu){
            rebateu = true;
            //ao bater, o personagem é jogado para outra faixa
            //estava vindo da esquerda, vai pro meio
            if(zDestino == -1.5F){
                SetNovoZ(0);
            }
            //estava vindo do meio, vai pra lado que não bateu
            else if(zDestino == 0){
                // On a target of the middle lane, the contact side decides the result. For
                // example, at z = -0.8 with contact at -0.3, the contact is toward the middle, so
                // the player goes back to -1.5; otherwise the target stays 0.
                if(transform.position.z < 0){
                    if(posContato.z > transform.position.z)
                        SetNovoZ(-1.5F);
                    else
                        SetNovoZ(0);

                }else{
                    if(posContato.z < transform.position.z)
                        SetNovoZ(1.5F);
                    else
                        SetNovoZ(0);
                }
            }
            //estava vindo da direita, vai pro meio
            else if(zDestino == 1.5F){
                SetNovoZ(0);
            }
        }
    }

    /// <summary>
    /// Destroys the spawned transport with the player. The check skips it if the transport is
    /// already gone.
    /// </summary>
    public virtual void OnDestroy(){
        //destroi o transporte, caso ainda esteja criado
        if(meshTransporte)
            Destroy(meshTransporte);
    }
}
