/*
 * Keeps one player's save data: spendable currency, lifetime totals, best-run records, purchases,
 * cosmetics and options, all in one lazily created static instance. GetPlayerInfo creates it on
 * first use and fills it through Carregar from the JSON text stored in PlayerPrefs under "pij".
 * Carregar also fills defaults for anything missing. After a run, CalcularTotais adds the per-run
 * fields to the lifetime totals and VerificarRecordes raises the maxima. Salvar writes the same
 * "pi"/"pp"/"tp"/"op" layout back to PlayerPrefs and optionally to the cloud, and
 * CarregarDadosExternos merges a cloud copy into the loaded state, mostly keeping whichever value
 * is larger. While either loader parses, the ocupado flag makes Salvar wait.
 */
using UnityEngine;
using Boomlagoon.JSON;

[System.Serializable]
public class PlayerInfo{
	
	/// <summary>
	/// Per-run values, together with latifas, pontos and distancia. Salvar does not write them;
	/// they feed CalcularTotais and VerificarRecordes.
	/// </summary>
	public int moedasColetadas;
	public int esmeraldasColetadas;
	/// <summary>
	/// Spendable balances, saved as "m" and "e" and changed through the Add/Remove methods.
	/// </summary>
	public int moedas;
	public int latifas;
	public int esmeraldas;
	public int pontos;
	int pontosTotais;
	public int distancia;
		int distanciaTotal;
	public int distanciaSemReviver;
	
		/// <summary>
		/// Lifetime totals grow only in CalcularTotais or a merge; the max fields hold single-run
		/// records raised by VerificarRecordes.
		/// </summary>
		int moedasTotais;
		int latifasTotais;
		int esmeraldasTotais;
		int maxMoedas;
		int maxLatifas;
		int maxEsmeraldas;
		int maxDistancia;
		int maxPontos;
	
	Transporte transportePadrao;
	/// <summary>
	/// Acquired transport codes joined with no separator by AddTransporteAdquirido. Callers find a
	/// code with substring checks.
	/// </summary>
	string transportesAdquiridos;
	public string conquistas;
	public string dicasRecebidas;
	public bool jogoAvaliado;
	public bool removeuAds;
	public bool desbloqueouVisual;
	public bool acessoPremium;
	
	/// <summary>
	/// Codes of the equipped cosmetic parts. visualAdquirido is the concatenation of every owned
	/// code, and CarregarDadosExternos tests ownership with Contains.
	/// </summary>
	string coberturaPadrao;
	string roupaPadrao;
	string oculosPadrao;
	string visualAdquirido;
	bool pegouItemGratis;
	
	Opcoes opcoes;
	
	/// <summary>
	/// Set while a loader parses JSON and cleared in its finally block. Salvar spins on it before
	/// reading fields.
	/// </summary>
	bool ocupado;
	
	[System.NonSerialized]
	static PlayerInfo playerInfo;
	
	PlayerStatus playerStatus;
	PlayerController playerController;
	
	/// <summary>
	/// Category passed to AnalyticsHelper.SendEvent when a distance record is set.
	/// </summary>
	string analyticsTag = "Player Info";
	
	/// <summary>
	/// On first call this loads from PlayerPrefs. A missing key yields an empty string, so Carregar
	/// skips parsing and only applies the defaults.
	/// </summary>
	public static PlayerInfo GetPlayerInfo(){
		if(playerInfo == null){
			playerInfo = new PlayerInfo();
			playerInfo.Carregar(PlayerPrefs.GetString("pij"));
		}
		return playerInfo;
	}
	
	/// <summary>
	/// Does nothing until GetPlayerInfo has created the instance, so the controller set here is
	/// lost if that call has not happened yet.
	/// </summary>
	public static void SetPlayerController(PlayerController pc){
		if(playerInfo != null)
			playerInfo.playerController = pc;
	}
	
	public static PlayerController GetPlayerController(){
		return playerInfo == null? null : playerInfo.playerController;
	}
	
	public virtual void SetPlayerStatus(PlayerStatus ps){
		playerStatus = ps;
	}
	
	public virtual PlayerStatus GetPlayerStatus(){
		return playerStatus;
	}
	
	public virtual Opcoes GetOpcoes(){
		return opcoes;
	}
	
	public virtual int GetMoedasTotais(){
		return moedasTotais;
	}
	
	public virtual int GetPontosTotais(){
		return pontosTotais;
	}
	
	public virtual void SetPontosTotais(int vl){
		pontosTotais = vl;
	}
	
	public virtual int GetEsmeraldasTotais(){
		return esmeraldasTotais;
	}
	
	public virtual int GetDistanciaTotal(){
		return distanciaTotal;
	}
	
	public virtual void SetDistanciaTotal(int vl){
		distanciaTotal = vl;
	}
	
	public virtual int GetLatifasTotais(){
		return latifasTotais;
	}
	
	public virtual int GetMaxMoedas(){
		return maxMoedas;
	}
	
	public virtual void SetMaxPontos(int vl){
		maxPontos = vl;
	}
	
	public virtual int GetMaxPontos(){
		return maxPontos;
	}
	
	public virtual int GetMaxEsmeraldas(){
		return maxEsmeraldas;
	}
	
	public virtual void SetMaxDistancia(int vl){
		maxDistancia = vl;
	}
	
	public virtual int GetMaxDistancia(){
		return maxDistancia;
	}
	
	public virtual int GetMaxLatifas(){
		return maxLatifas;
	}
	
	public virtual int GetMoedasColetadas(){
		return moedasColetadas;
	}
	
	public virtual int GetEsmeraldasColetadas(){
		return esmeraldasColetadas;
	}
	
	public virtual void AddEsmeraldas(int qtd){
		esmeraldas += qtd;
	}
	
	public virtual void AddMoedas(int qtd){
		moedas += qtd;
	}
	
	public virtual void RemoveMoedas(int qtd){
		moedas -= qtd;
	}
	
	public virtual void RemoveEsmeraldas(int qtd){
		esmeraldas -= qtd;
	}
	
	/// <summary>
	/// Appends the enum name with no separator and no duplicate check.
	/// </summary>
	public virtual void AddDicaRecebida(CodigoDicas cod){
		dicasRecebidas += cod.ToString();
	}
	
	public virtual string GetDicasRecebidas(){
		return dicasRecebidas;
	}
	
	/// <summary>
	/// Returns string.Empty for null, so callers can test it with Contains safely.
	/// </summary>
	public virtual string GetTransportesAdquiridos(){
		return !string.IsNullOrEmpty(transportesAdquiridos)? transportesAdquiridos : string.Empty;
	}
	
	public virtual void AddTransporteAdquirido(string cod){
		transportesAdquiridos += cod;
	}
	
	/// <summary>
	/// When no transport is set, this returns Transporte.GetQualario() without storing it.
	/// </summary>
	public virtual Transporte GetTransportePadrao(){
		return transportePadrao == null? Transporte.GetQualario() : transportePadrao;
	}
	
	public virtual void SetTransportePadrao(Transporte tp){
		transportePadrao = tp;
	}
	
	/// <summary>
	/// Any part type other than the three handled ones returns null.
	/// </summary>
	public virtual string GetVisualAtivo(TipoDeParteQualario tipo){
		string cod = null;
		if(tipo == TipoDeParteQualario.COBERTURA)
			cod = coberturaPadrao;
		if(tipo == TipoDeParteQualario.ROUPA)
			cod = roupaPadrao;
		if(tipo == TipoDeParteQualario.OCULOS)
			cod = oculosPadrao;
		
		return cod;
	}
	
	public virtual void SetVisualAtivo(string cod, TipoDeParteQualario tipo){
		if(tipo == TipoDeParteQualario.COBERTURA)
			coberturaPadrao = cod;
		if(tipo == TipoDeParteQualario.ROUPA)
			roupaPadrao = cod;
		if(tipo == TipoDeParteQualario.OCULOS)
			oculosPadrao = cod;
	}
	
	public virtual string GetVisualAdquirido(){
		return visualAdquirido;
	}
	
	public virtual void AddVisualAdquirido(string cod){
		visualAdquirido += cod;
	}
	
	public virtual void PegouGratis(){
		pegouItemGratis = true;
	}
	
	public virtual bool JaPegouGratis(){
		return pegouItemGratis;
	}
	
	/// <summary>
	/// Parses saved JSON into the fields, then fills defaults for anything absent. This is what
	/// makes later code able to rely on non-null strings and options.
	/// </summary>
	public virtual void Carregar(string playerInfoString){
		
		// With null or empty input, parsing is skipped and only the defaults below run.
		if(playerInfoString != null && playerInfoString != string.Empty){
			
			// If parsing throws (for example, when "pi" is missing), the finally block still
			// clears ocupado and the exception reaches the caller.
			ocupado = true;
			try{
			
				string versaoSalvaString = null;
				JSONObject jsonPacote = JSONObject.Parse(playerInfoString);
			
				JSONObject jsonObjeto = jsonPacote.GetObject("pi");
				versaoSalvaString = jsonObjeto.GetString("v");
			
				JSONObject jsonObjetoPlayer = jsonPacote.GetObject("pp");
				// "pp" is optional; when it is absent the cosmetic fields stay null and get
				// defaults below.
				if(jsonObjetoPlayer != null){
					jogoAvaliado = jsonObjetoPlayer.GetBoolean("av");
					coberturaPadrao = jsonObjetoPlayer.GetString("cp");
					roupaPadrao = jsonObjetoPlayer.GetString("rp");
					visualAdquirido = jsonObjetoPlayer.GetString("va");
					removeuAds = jsonObjetoPlayer.GetBoolean("ra");
					Anuncios.SetRemoveuAds(removeuAds);
					pegouItemGratis = jsonObjetoPlayer.GetBoolean("ig");
					oculosPadrao = jsonObjetoPlayer.GetString("vop");
				}
			
				// GetNumber yields a double, and the cast truncates it toward zero.
				moedas = (int)jsonObjeto.GetNumber("m");
				esmeraldas = (int)jsonObjeto.GetNumber("e");
				latifasTotais = (int)jsonObjeto.GetNumber("lt");
				esmeraldasTotais = (int)jsonObjeto.GetNumber("et");
				moedasTotais = (int)jsonObjeto.GetNumber("mt");
				pontosTotais = (int)jsonObjeto.GetNumber("pt");
				distanciaTotal = (int)jsonObjeto.GetNumber("dt");
				maxMoedas = (int)jsonObjeto.GetNumber("mm");
				maxLatifas = (int)jsonObjeto.GetNumber("ml");
				maxEsmeraldas = (int)jsonObjeto.GetNumber("me");
				maxDistancia = (int)jsonObjeto.GetNumber("md");
				maxPontos = (int)jsonObjeto.GetNumber("mp");
				transportesAdquiridos = jsonObjeto.GetString("ta");
				conquistas = jsonObjeto.GetString("ca");
				dicasRecebidas = jsonObjeto.GetString("dr");
			
				JSONObject jsonObjetoTransporte = jsonPacote.GetObject("tp");
				if(jsonObjetoTransporte != null)
					transportePadrao = Transporte.GetTransportePorCodigo(jsonObjetoTransporte.GetString("c"));
			
				JSONObject jsonObjetoOpcoes = jsonPacote.GetObject("op");
				if(jsonObjetoOpcoes != null){
				
					// The stored name "INGLES" maps to Idioma.ENGLISH. Any other value must match
					// an Idioma member name exactly, or Enum.Parse throws.
					Idioma idiomaSalvo = new Idioma();
					if(jsonObjetoOpcoes.GetString("i") == "INGLES")
						idiomaSalvo = Idioma.ENGLISH;
					else
						idiomaSalvo = (Idioma)System.Enum.Parse(typeof(Idioma), jsonObjetoOpcoes.GetString("i"));
				
					opcoes = new Opcoes(jsonObjetoOpcoes.GetBoolean("v"),
										jsonObjetoOpcoes.GetBoolean("a"),
										idiomaSalvo,
										jsonObjetoOpcoes.GetBoolean("d"),
										jsonObjetoOpcoes.GetBoolean("m"),
										jsonObjetoOpcoes.GetBoolean("g"));
				
					// Publishes the loaded options so Opcoes.GetOpcoes returns them elsewhere.
					Opcoes.SetOpcoes(opcoes);
				}
			}finally{
				ocupado = false;
			}
		}
		
		// With no saved "tp", GetTransportePadrao supplies Transporte.GetQualario(), which is then
		// stored.
		if(transportePadrao == null)
			transportePadrao = GetTransportePadrao();
		
		if(string.IsNullOrEmpty(transportesAdquiridos))
			transportesAdquiridos = string.Empty;
		
		// When there are no saved options, this takes the Opcoes defaults and spawns the
		// Misc/IdiomaHelper prefab if it exists in Resources.
		if(opcoes == null){
			opcoes = Opcoes.GetOpcoes();
			
			GameObject idiomaHelper = Resources.Load("Misc/IdiomaHelper") as GameObject;
			if(idiomaHelper)
				Object.Instantiate(idiomaHelper, Vector3.zero, Quaternion.identity);
		}
		
		if(string.IsNullOrEmpty(conquistas))
			conquistas = string.Empty;
		
		if(string.IsNullOrEmpty(dicasRecebidas))
			dicasRecebidas = string.Empty;
		
		// Both defaults are set only when coberturaPadrao is empty. In that case a roupaPadrao
		// that was present is overwritten with "r000".
		if(string.IsNullOrEmpty(coberturaPadrao)){
			coberturaPadrao = "c000";
			roupaPadrao = "r000";
		}
		
		// On a fresh save, visualAdquirido becomes "c000r000" here and "c000r000oc000" after the
		// glasses default below.
		if(string.IsNullOrEmpty(visualAdquirido))
			visualAdquirido += coberturaPadrao + roupaPadrao;
		
		if(string.IsNullOrEmpty(oculosPadrao)){
			oculosPadrao = "oc000";
			visualAdquirido += oculosPadrao;
		}
		
		// Runs after opcoes is guaranteed non-null, so the social setup always receives a value.
		PlataformasSociais.Setup(opcoes.GetSocial());
	}
	
	/// <summary>
	/// Merges a cloud save into the current state. It expects Carregar to have run, because it
	/// calls Length and Contains on visualAdquirido, transportesAdquiridos, conquistas and
	/// dicasRecebidas. It also expects SetPlayerStatus to have been called, since playerStatus is
	/// used after the merge.
	/// </summary>
	public virtual void CarregarDadosExternos(string dadosString){
		ocupado = true;
		try{
		
			string versaoSalvaString = null;
			JSONObject jsonPacote = JSONObject.Parse(dadosString);
		
			JSONObject jsonObjeto = jsonPacote.GetObject("pi");
			versaoSalvaString = jsonObjeto.GetString("v");
		
			JSONObject jsonObjetoPlayer = jsonPacote.GetObject("pp");
			if(jsonObjetoPlayer != null){
				jogoAvaliado = jsonObjetoPlayer.GetBoolean("av");
			
				// The longer owned-visual string wins, and ties go to the cloud copy. For example,
				// local "c000r000oc000" (13 chars) loses to cloud "c000r000oc000c001" (17 chars).
				string visualAqTemp = jsonObjetoPlayer.GetString("va");
				if(visualAqTemp.Length >= visualAdquirido.Length)
					visualAdquirido = visualAqTemp;
			
				// Before the equipped part is replaced by the cloud one, the local equipped code
				// is added to the owned list so it is not lost. The same is done for roupa below.
				if(!visualAdquirido.Contains(coberturaPadrao))
					AddVisualAdquirido(coberturaPadrao);
				coberturaPadrao = jsonObjetoPlayer.GetString("cp");
			
				if(!visualAdquirido.Contains(roupaPadrao))
					AddVisualAdquirido(roupaPadrao);
				roupaPadrao = jsonObjetoPlayer.GetString("rp");
			
				removeuAds = jsonObjetoPlayer.GetBoolean("ra");
				Anuncios.SetRemoveuAds(removeuAds);
				pegouItemGratis = jsonObjetoPlayer.GetBoolean("ig");
			
				// Glasses follow the opposite order: the cloud code is taken first, then added to
				// the owned list if it is missing.
				oculosPadrao = jsonObjetoPlayer.GetString("vop");
			
				if(!visualAdquirido.Contains(oculosPadrao))
					AddVisualAdquirido(oculosPadrao);
			}
		
			// Each number keeps the larger of the local and cloud values. For example, 120 local
			// coins against 80 in the cloud stays at 120.
			int moedasTemp = (int)jsonObjeto.GetNumber("m");
			if(moedasTemp > moedas)
				moedas = moedasTemp;
		
			int esmeraldasTemp = (int)jsonObjeto.GetNumber("e");
			if(esmeraldasTemp > esmeraldas)
				esmeraldas = esmeraldasTemp;
		
			int latifasTotaisTemp = (int)jsonObjeto.GetNumber("lt");
			if(latifasTotaisTemp > latifasTotais)
				latifasTotais = latifasTotaisTemp;
		
			int esmeraldasTotaisTemp = (int)jsonObjeto.GetNumber("et");
			if(esmeraldasTotaisTemp > esmeraldasTotais)
				esmeraldasTotais = esmeraldasTotaisTemp;
		
			int moedasTotaisTemp = (int)jsonObjeto.GetNumber("mt");
			if(moedasTotaisTemp > moedasTotais)
				moedasTotais = moedasTotaisTemp;
		
			int pontosTotaisTemp = (int)jsonObjeto.GetNumber("pt");
			if(pontosTotaisTemp > pontosTotais)
				pontosTotais = pontosTotaisTemp;
		
			int distanciaTotalTemp = (int)jsonObjeto.GetNumber("dt");
			if(distanciaTotalTemp > distanciaTotal)
				distanciaTotal = distanciaTotalTemp;
		
			int maxMoedasTemp = (int)jsonObjeto.GetNumber("mm");
			if(maxMoedasTemp > maxMoedas)
				maxMoedas = maxMoedasTemp;
		
			int maxLatifasTemp = (int)jsonObjeto.GetNumber("ml");
			if(maxLatifasTemp > maxLatifas)
				maxLatifas = maxLatifasTemp;
		
			int maxEsmeraldasTemp = (int)jsonObjeto.GetNumber("me");
			if(maxEsmeraldasTemp > maxEsmeraldas)
				maxEsmeraldas = maxEsmeraldasTemp;
		
			int maxDistanciaTemp = (int)jsonObjeto.GetNumber("md");
			if(maxDistanciaTemp > maxDistancia)
				maxDistancia = maxDistanciaTemp;
		
			int maxPontosTemp = (int)jsonObjeto.GetNumber("mp");
			if(maxPontosTemp > maxPontos)
				maxPontos = maxPontosTemp;
		
			// A cloud string replaces the local one only when it is strictly longer.
			string transportesAdquiridosTemp = jsonObjeto.GetString("ta");
			if(transportesAdquiridosTemp.Length > transportesAdquiridos.Length)
				transportesAdquiridos = transportesAdquiridosTemp;
		
			string conquistasTemp = jsonObjeto.GetString("ca");
			if(conquistasTemp.Length > conquistas.Length)
				conquistas = conquistasTemp;
		
			string dicasRecebidasTemp = jsonObjeto.GetString("dr");
			if(dicasRecebidasTemp.Length > dicasRecebidas.Length)
				dicasRecebidas = dicasRecebidasTemp;
		
			// The cloud transport replaces the local one whenever "tp" is present, with no
			// comparison.
			JSONObject jsonObjetoTransporte = jsonPacote.GetObject("tp");
			if(jsonObjetoTransporte != null)
				transportePadrao = Transporte.GetTransportePorCodigo(jsonObjetoTransporte.GetString("c"));
		}finally{
			ocupado = false;
		}
		
		// Refreshes the status and any visual instance so they reflect the merged values.
		playerStatus.CarregarDados();
		
		PlayerVisual pv = PlayerVisual.GetInstance();
		if(pv)
			pv.CarregarVisual();
	}
	
	/// <summary>
	/// Adds the current run's values to the lifetime totals and submits the new point and distance
	/// totals. Calling it twice for one run counts that run twice.
	/// </summary>
	public virtual void CalcularTotais(){
		
		latifasTotais += latifas;
		esmeraldasTotais += esmeraldasColetadas;
		moedasTotais += moedasColetadas;
		
		pontosTotais += pontos;
		AtualizarPlacarSocial(PlacaresSociais.PONTUACAO_TOTAL, pontosTotais);
		
		distanciaTotal += distancia;
		AtualizarPlacarSocial(PlacaresSociais.DISTANCIA_TOTAL, distanciaTotal);
	}
	
	/// <summary>
	/// Returns five slots: 0 points, 1 distance, 2 coins, 3 emeralds, and 4 left null. Each slot
	/// holds the run value and whether it set a record. Only a strictly greater value counts, so a
	/// tie is not a record. For example, distance 500 against maxDistancia 450 sets the max to 500,
	/// submits it to the leaderboard, sends an analytics event, and marks slot 1 true.
	/// </summary>
	public virtual Placar[] VerificarRecordes(){
	
		Placar[] exibir = new Placar[5];
		
		if (moedasColetadas > maxMoedas){
			maxMoedas = moedasColetadas;
			exibir[2] = new Placar(moedasColetadas, true);
		} else
			exibir[2] = new Placar(moedasColetadas, false);
		
		if (distancia > maxDistancia){
			maxDistancia = distancia;
			AtualizarPlacarSocial(PlacaresSociais.MELHOR_DISTANCIA, distancia);
			AnalyticsHelper.SendEvent(analyticsTag, "Recordes", "Distância Máxima", distancia.ToString());
			exibir[1] = new Placar(distancia, true);
		} else
			exibir[1] = new Placar(distancia, false);
		
		if (pontos > maxPontos){
			maxPontos = pontos;
			AtualizarPlacarSocial(PlacaresSociais.MELHOR_PONTUACAO, pontos);
			exibir[0] = new Placar(pontos, true);
		} else
			exibir[0] = new Placar(pontos, false);
		
		if (esmeraldasColetadas > maxEsmeraldas){
			maxEsmeraldas = esmeraldasColetadas;
			exibir[3] = new Placar(esmeraldasColetadas, true);
		} else
			exibir[3] = new Placar(esmeraldasColetadas, false);
		
		return exibir;
	}
	
	/// <summary>
	/// Builds the "pi" object as text, parses it, and then adds "tp", "op" and "pp" as objects. The
	/// key letters match the ones Carregar reads.
	/// </summary>
	public virtual void Salvar(bool forcarSave, bool forcarSaveNuvem){
		
		// Blocks until any loader has cleared ocupado.
		do{} while(ocupado);
		
		string versaoAtual = null;
		
		string packageText = "{";
		
		packageText += "\"pi\": { ";
		packageText += 	"\"lt\" : " + latifasTotais 		+
						", \"et\" : " + esmeraldasTotais 	+
						", \"mt\" : " + moedasTotais 		+
						", \"pt\" : " + pontosTotais 		+
						", \"dt\" : " + distanciaTotal		+ ",";
						
		packageText += 	"\"mm\" : " + maxMoedas 			+
						", \"ml\" : " + maxLatifas 			+
						", \"me\" : " + maxEsmeraldas 		+
						", \"md\" : " + maxDistancia 		+
						", \"mp\" : " + maxPontos 			+ ", ";
						
		packageText += 	"\"m\" : " + moedas 				+
						", \"e\" : " + esmeraldas 			+
						", \"ta\" : \"" + transportesAdquiridos + "\"" +
						", \"ca\" : \"" + conquistas 		+ "\"" +
						", \"v\" : \"" + MenuPrincipal.GetVersaoDoJogo() + "\"" +
						", \"nv\" : " + MenuPrincipal.GetNumeroVersao() +
						", \"dr\" : \"" + dicasRecebidas + "\" }";
		
		packageText += "}";
		
		JSONObject jsonPacote = JSONObject.Parse(packageText);
		
		JSONObject jsonObjetoTransporte = new JSONObject();
		// Goes through the getter, so a transport code is written even when none was ever set.
		jsonObjetoTransporte.Add("c", GetTransportePadrao().codigo);
		jsonPacote.Add("tp", jsonObjetoTransporte);
		
		JSONObject jsonObjetoOpcoes = new JSONObject();
		// Relies on opcoes being non-null, which Carregar ensures.
		jsonObjetoOpcoes.Add("v", opcoes.GetVibrar());
		jsonObjetoOpcoes.Add("a", opcoes.GetAudio());
		jsonObjetoOpcoes.Add("i", opcoes.GetIdioma().ToString());
		jsonObjetoOpcoes.Add("d", opcoes.GetDicas());
		jsonObjetoOpcoes.Add("m", opcoes.GetModoEconomico());
		jsonObjetoOpcoes.Add("g", opcoes.GetSocial());
		jsonPacote.Add("op", jsonObjetoOpcoes);
		
		JSONObject jsonObjetoPlayer = new JSONObject();
		jsonObjetoPlayer.Add("av", jogoAvaliado);
		jsonObjetoPlayer.Add("cp", coberturaPadrao);
		jsonObjetoPlayer.Add("rp", roupaPadrao);
		jsonObjetoPlayer.Add("va", visualAdquirido);
		jsonObjetoPlayer.Add("ra", removeuAds);
		jsonObjetoPlayer.Add("ig", pegouItemGratis);
		jsonObjetoPlayer.Add("vop", oculosPadrao);
		jsonPacote.Add("pp", jsonObjetoPlayer);
		
		versaoAtual = jsonPacote.ToString();
		// Uses the same key that GetPlayerInfo reads on the next start.
		PlayerPrefs.SetString("pij", versaoAtual);
		
		// forcarSave writes PlayerPrefs to disk right away. The cloud copy is sent only when the
		// player is logged in.
		if(forcarSave)
			PlayerPrefs.Save();
		if(forcarSaveNuvem && SocialHelper.Logado())
			PlataformasSociais.SaveGame(versaoAtual);
	}
	
	/// <summary>
	/// Looks up the leaderboard code for the type and submits the value only when the player is
	/// logged in.
	/// </summary>
	public virtual void AtualizarPlacarSocial(PlacaresSociais tipo, int vl){
		
		string codPlacar = SocialHelper.GetCodigoPlacar(tipo);
		
		if(SocialHelper.Logado())
			PlataformasSociais.AtualizarLeaderboard(codPlacar, vl);
	}
}
