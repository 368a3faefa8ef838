/*
 * Main menu controller: in Awake it copies the inspector version fields to statics, finds the
 * scene's game manager, player status, vehicle menu and visual customizer, and registers itself as
 * the static instance. Submenus are re-enabled when present or added as components on first use,
 * and IniciarJogo starts play and destroys them together with this component. It also routes store
 * buttons to a store type, opens store pages, and reconciles leaderboard scores received from the
 * social platform with local records, pushing the local value back when it is higher.
 */
using UnityEngine; 
using System.Collections;

[System.Serializable]
public partial class MenuPrincipal : MonoBehaviour {
	
	public string versaoDoJogo;
	public int numeroDaVersao;
	
	/*se o jogador apertou o botão de sair, mostrar mensagem de sair ou nao sair do jogo*/
	protected bool msgDeSair;
	protected bool saindo;
	protected bool msgSocial;
	protected bool saindoMsgSocial;
	
	protected GameManager gameManager;
	
	protected bool subMenuAberto;
	
	MenuTransportes transportes;
	MenuOptions menuOptions;
	MenuStats menuStats;
	MenuConquistas menuConquistas;
	CustomizarQualario menuVisual;
	
	
	/// <summary>
	/// Statics filled from the inspector fields in Awake so GetVersaoDoJogo and GetNumeroVersao
	/// need no reference; they hold default values until an instance has awoken.
	/// </summary>
	[System.NonSerialized]
	static string vJogo;
	[System.NonSerialized]
	static int nVersao;
	
	[System.NonSerialized]
	static MenuPrincipal instancia;
	
	protected PlayerStatus playerStatus;
	
	protected string analyticsTag;
	
	public MenuPrincipal(){
		analyticsTag = "Menu Principal";
	}
	
	public static string GetVersaoDoJogo(){
		return vJogo;
	}
	
	public static int GetNumeroVersao(){
		return nVersao;
	}
	
	public static MenuPrincipal GetInstance(){
		return instancia;
	}
	
	public virtual void Awake(){
		
		vJogo = versaoDoJogo;
		nVersao = numeroDaVersao;
		
		gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		playerStatus = (PlayerStatus)FindObjectOfType(typeof(PlayerStatus));
		transportes = (MenuTransportes)FindObjectOfType(typeof(MenuTransportes));
		menuVisual = (CustomizarQualario)FindObjectOfType(typeof(CustomizarQualario));
		instancia = this;
	}
	
	// Use this for initialization
	public virtual void Start () {
		
		if(Anuncios.TemHelper()) Anuncios.SolicitarBanner();//somente quando tiver anuncio
		
		// On a retry the game starts straight away and no screen view is sent; the social
		// connection is also attempted only on a normal visit with social enabled.
		if (GameManager.TentouDeNovo())
			IniciarJogo();
		else
			//so fazer sendscreenview se ainda nao tentou de novo
			AnalyticsHelper.SendScreenView(analyticsTag);
		if (!GameManager.TentouDeNovo() && Opcoes.GetOpcoes().GetSocial())
			StartCoroutine(ConectarAoSocial());
	}
	
	//somente para conectar ao social
	public virtual IEnumerator ConectarAoSocial(){
		// The connection is made one second after Start.
		yield return new WaitForSeconds(1);
		PlataformasSociais.Conectar();
	}
	//fim social
	
	public virtual void IniciarJogo(){
		
		gameManager.Iniciar();
		
		// Each submenu is destroyed only if present; menuOptions, menuStats and menuConquistas
		// stay null until first opened through AbrirSubMenu.
		if (transportes) {
			Destroy(transportes);
		}
		if (menuOptions) {
			Destroy(menuOptions);
		}
		if (menuStats) {
			Destroy(menuStats);
		}
		if (menuConquistas) {
			Destroy(menuConquistas);
		}
		if (menuVisual) {
			Destroy(menuVisual);
		}
		
		
		
		// On a retry this component lives two more seconds before destruction; otherwise it is
		// destroyed at once, which also triggers OnDestroy.
		if (GameManager.TentouDeNovo())
			Destroy(this, 2);
		else
			Destroy(this);
	}
	
	/*abre mensagem para confirmar se jogador quer sair do */
	public virtual void SairDoJogo(){
		msgDeSair = true;
	}
	
	/*fecha mensagem para confirmar se jogador quer sair do jogo*/
	public virtual void NaoSairDoJogo(){
		msgDeSair = false;
	}
	
	
	public virtual IEnumerator SairDoJogoImediatamente(){
		
		saindo = true;
		// The flag is set, then two frames pass before Quit is called.
		yield return null;
		yield return null;
		Application.Quit();
	}
	
	public virtual void AbrirLoja(){
		
		// Does nothing when no store exists; this menu never creates one.
		if (loja) {
			loja.enabled = true;
			Utilidades.SomDeClique();
		}
	}
	
	public virtual void AbrirLojaEspecifica(int tipoLoja){
		// Requires loja to exist, since SetTipo runs before AbrirLoja's check.
		loja.SetTipo(tipoLoja);
		AbrirLoja();
	}
	
	public virtual void AbrirSubMenu(string menu){
		
		subMenuAberto = true;
		Utilidades.SomDeClique();
		// Unknown names still mark a submenu open and play the click but open nothing. Transportes
		// and visual are only re-enabled since Awake found them; the other three are added as
		// their GUI subclasses on first use and re-enabled afterward.
		switch (menu) {
		case "MenuTransportes":
			if (transportes) {
				transportes.enabled = true;
			}
			
			break;
		case "MenuOptions":
			if (menuOptions) {
				menuOptions.enabled = true;
			}
			else
				menuOptions = (MenuOptions)gameObject.AddComponent(typeof(GUIMenuOptions));
			
			break;
		case "MenuStats":
			if (menuStats) {
				menuStats.enabled = true;
			}
			else
				menuStats = (MenuStats)gameObject.AddComponent(typeof(GUIMenuStats));
			
			break;
		case "MenuConquistas":
			if (menuConquistas) {
				menuConquistas.enabled = true;
			}
			else
				menuConquistas = (MenuConquistas)gameObject.AddComponent(typeof(GUIMenuConquistas));
			
			break;
		case "MenuVisual":
			if (menuVisual) {
				menuVisual.enabled = true;
			}
			
			break;
		}
	}
	
	/// <summary>
	/// Destroying this menu also destroys the store's whole GameObject, not just its component.
	/// </summary>
	public virtual void OnDestroy(){
		if (loja) {
			Destroy(loja.gameObject);
		}		
	}
	
	public virtual bool TemSubMenuAberto(){
		return subMenuAberto;
	}
	
	public virtual void FecharSubMenu(){
		Utilidades.SomDeClique();
		subMenuAberto = false;
	}
	
	public virtual void MaisJogos(){
		string link = "http://www.studio.example/";
		
		link = "market://search?q=pub:Example Studio";
		
		if(link != string.Empty)
			Application.OpenURL(link);
		AnalyticsHelper.SendEvent(analyticsTag, "Botões", "Clique", "Mais Jogos");
	}
	
	public virtual IEnumerator AvaliarJogo(){
		// The rated flag is saved first; the page opens one frame later.
		PlayerInfo.GetPlayerInfo().jogoAvaliado = true;
		
   		PlayerInfo.GetPlayerInfo().Salvar(true, false);
   		
   		string link = "http://www.studio.example/";
		
		link = "market://details?id=YOUR_APP_ID";
		
		if(link != string.Empty){
			yield return null;
			
			Application.OpenURL(link);
		}
		AnalyticsHelper.SendEvent(analyticsTag, "Botões", "Clique", "Avaliar Jogo");
	}
	
	public virtual void RemoverAnuncios(){
		AbrirLojaEspecifica(1);
	}
	
	public virtual void DesbloquearVisual(){
		AbrirLojaEspecifica(2);
	}
	
	public virtual void DesbloquearAcessoPremium(){
		AbrirLojaEspecifica(4);
	}
	
	public virtual void PegarBrinde () {
		AbrirLojaEspecifica(3);
	}
	
	public virtual void RecebeuLeaderboard(string placarID, int pontos) {
		
		// For each known board the higher score wins: with local 120 and received 150, 150 is
		// stored locally; with local 200 and received 150, 200 is sent back to the board. The
		// other three boards follow the same rule.
		if(placarID.Equals(SocialHelper.GetCodigoPlacar(PlacaresSociais.MELHOR_PONTUACAO))){
			//SM melhor pontos
			if(PlayerInfo.GetPlayerInfo().GetMaxPontos() <= pontos){
				PlayerInfo.GetPlayerInfo().SetMaxPontos(pontos);
			}
			else
				PlataformasSociais.AtualizarLeaderboard(SocialHelper.GetCodigoPlacar(PlacaresSociais.MELHOR_PONTUACAO), PlayerInfo.GetPlayerInfo().GetMaxPontos());
		}else if(placarID.Equals(SocialHelper.GetCodigoPlacar(PlacaresSociais.MELHOR_DISTANCIA))){
			//SM melhor distancia
			
			if(PlayerInfo.GetPlayerInfo().GetMaxDistancia() <= pontos){
				PlayerInfo.GetPlayerInfo().SetMaxDistancia(pontos);
			}
			else
				PlataformasSociais.AtualizarLeaderboard(SocialHelper.GetCodigoPlacar(PlacaresSociais.MELHOR_DISTANCIA), PlayerInfo.GetPlayerInfo().GetMaxDistancia());
			
		}else if(placarID.Equals(SocialHelper.GetCodigoPlacar(PlacaresSociais.PONTUACAO_TOTAL))){
			//SM pontuação total
			
			if(PlayerInfo.GetPlayerInfo().GetPontosTotais() <= pontos){
				PlayerInfo.GetPlayerInfo().SetPontosTotais(pontos);
			}
			else
				PlataformasSociais.AtualizarLeaderboard(SocialHelper.GetCodigoPlacar(PlacaresSociais.PONTUACAO_TOTAL), PlayerInfo.GetPlayerInfo().GetPontosTotais());
			
		}else if(placarID.Equals(SocialHelper.GetCodigoPlacar(PlacaresSociais.DISTANCIA_TOTAL))){
			//SM distancia total
			
			if(PlayerInfo.GetPlayerInfo().GetDistanciaTotal() <= pontos){
				PlayerInfo.GetPlayerInfo().SetDistanciaTotal(pontos);
			}
			else
				PlataformasSociais.AtualizarLeaderboard(SocialHelper.GetCodigoPlacar(PlacaresSociais.DISTANCIA_TOTAL), PlayerInfo.GetPlayerInfo().GetDistanciaTotal());
			
		}
		
		// Runs for every received board, matched or not, to move on to the next one.
		PlataformasSociais.SincronizarProximoPlacar();
	}

	public virtual void NaoRecebeuLeaderboard (string msg) {
	}

	public virtual void RecebeuAchievements(string msg){
		// The received text is handed to the achievement system to sync.
		SistemaConquistas.SincronizarConquistas(msg);
	}

	public virtual void NaoRecebeuAchievements(string msg) {
	}
	
}
