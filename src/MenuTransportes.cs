/*
 * Vehicle shop submenu: on its first enable it reads the vehicle list from an XML resource, spawns
 * each prefab in a row under grupoTransportes, sorts by price, and points a dedicated camera at
 * the player's default vehicle or the first in the list. Browsing moves the camera's x onto the
 * chosen instance; buying, equipping and unequipping update player data, send analytics and save.
 * The component disables itself in Awake and is turned on by the main menu; OnEnable and OnDisable
 * toggle its text component, and Fechar turns the camera off.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class MenuTransportes : SubMenuPrincipal {
	
	protected bool customizando;
	protected int indiceTransporte;
	protected Transporte transporteVisualizado;
	protected Transporte[] transportes;
	
	protected TextosTransportes textosTransportes;
	
	protected bool carregandoTransportes;
	
	public Camera cameraTransportes;
	
	public GameObject grupoTransportes;
	
	protected string analyticsTag;
	
	public MenuTransportes(){
		analyticsTag = "Menu Transportes";
	}
	
	public override void Awake(){
		base.Awake();
		
		// Created once and kept off; it then follows this component's enabled state through
		// OnEnable and OnDisable.
		textosTransportes = (TextosTransportes)gameObject.AddComponent(typeof(TextosTransportes));
		textosTransportes.enabled = false;
		
		//script inicia destivado depois ve quando que ativa, fica so na compra
		this.enabled = false;
		
	}
	
	public override void OnEnable(){
		base.OnEnable();
		cameraTransportes.enabled = true;
		textosTransportes.enabled = true;
		
		
		carregandoTransportes = true;
		
		// Loading and spawning happen only on the first enable; later enables reuse the same
		// instances.
		if(transportes == null){
			transportes = GetTransportes();
			
			// Instances are spaced 20 units apart on x from -10, e.g. -10, 10, 30, so the camera
			// shows one at a time by matching its x.
			float x = -10;
			
			for (int i=0; i < transportes.Length; i++) {
				
				transportes[i].instanciaLoja = Instantiate(Resources.Load (transportes[i].prefab), new Vector3 (x, -10, 0), Quaternion.identity) as GameObject;
				transportes[i].instanciaLoja.transform.parent = grupoTransportes.transform;
				
				// Rotation y comes from yloja, local y from yPosLoja, and local z is fixed at 3
				// after parenting.
				Quaternion rotation = transportes[i].instanciaLoja.transform.rotation;
				Vector3 euler = rotation.eulerAngles;
				euler.y = transportes[i].yLoja;
				rotation.eulerAngles = euler;
				transportes[i].instanciaLoja.transform.rotation = rotation;
				
				Vector3 posicao = transportes[i].instanciaLoja.transform.localPosition;
				posicao.y = transportes[i].yPosLoja;
				transportes[i].instanciaLoja.transform.localPosition = posicao;
				
				posicao = transportes[i].instanciaLoja.transform.localPosition;
				posicao.z = 3;
				transportes[i].instanciaLoja.transform.localPosition = posicao;
				
				
				// Shop copies lose their audio source and any child named Dica.
				if(transportes[i].instanciaLoja.GetComponent<AudioSource>())
					Destroy(transportes[i].instanciaLoja.GetComponent<AudioSource>());
				Transform dica = transportes[i].instanciaLoja.transform.Find("Dica");
				if(dica)
					Destroy(dica.gameObject);
				
				x += 20;
			}
			// Sorted by ascending price after spawning, so indices follow price while x positions
			// follow XML order.
			UnityScript.Lang.Array tmp = new UnityScript.Lang.Array(transportes);
			tmp.Sort((a, b) => OrdenarTransportes((Transporte)a, (Transporte)b));
			transportes = (tmp.ToBuiltin(typeof(Transporte)) as Transporte[]);
		}
		
		// The default vehicle is matched by code; if none matches and nothing was shown before,
		// index 0 is used, otherwise the previously viewed vehicle stays.
		if(playerInfo.GetTransportePadrao().codigo != string.Empty){
			for(int i = 0; i < transportes.Length; i++){
				if(playerInfo.GetTransportePadrao().codigo == transportes[i].codigo){
					transporteVisualizado = transportes[i];
					indiceTransporte = i;
					break;
				}
			}
		}
		
		if (transporteVisualizado == null) {
			indiceTransporte = 0;
			transporteVisualizado = transportes[indiceTransporte];
		}
		
		Vector3 camPos = cameraTransportes.transform.position;
		
		camPos.x = transporteVisualizado.instanciaLoja.transform.position.x;
		cameraTransportes.transform.position = camPos;
		
		carregandoTransportes = false;
	}
	
	/// <summary>
	/// Price-only comparer: 1 when a costs more, -1 when less, 0 when equal.
	/// </summary>
	int OrdenarTransportes(Transporte a, Transporte b){
		if(a.preco > b.preco)
			return 1;//a depois de b
		else if(a.preco < b.preco)
			return -1;//a antes de b
		else if (a.preco == b.preco){
			if (a.preco > b.preco)
				return 1;
			if (a.preco < b.preco)
				return -1;
		}
		return 0;
	}
	
	public virtual void TransporteAnterior(){
		// The index is clamped at both ends, so pressing past the first or last redisplays the
		// same vehicle with the sound.
		if (indiceTransporte > 0) {
			indiceTransporte--;
		}
		AtualizarTransporteVisualizado(transportes[indiceTransporte]);
	}
	
	public virtual void ProximoTransporte(){
		if (indiceTransporte < transportes.Length - 1) {
			indiceTransporte++;
		}
		AtualizarTransporteVisualizado(transportes[indiceTransporte]);
	}
	
	public virtual void AtualizarTransporteVisualizado(Transporte t){
		
		Utilidades.SomDeAlternarBotoes();
		
		transporteVisualizado = t;
		Vector3 camPos = cameraTransportes.transform.position;
		
		// Only the camera x changes; its y and z stay as set in the scene.
		camPos.x = transporteVisualizado.instanciaLoja.transform.position.x;
		cameraTransportes.transform.position = camPos;
	}
	
	public virtual void ComprarTransporte(Transporte t){
		
		Utilidades.SomDeComprar();
		
		// Records the code as owned, subtracts the price, reloads the player status and saves.
		playerInfo.AddTransporteAdquirido(t.codigo);
		playerInfo.RemoveMoedas(t.preco);
		
		
		AnalyticsHelper.SendEvent(analyticsTag, "Selecionar Transporte", "Comprar", t.labelAnalytics);
			
		playerInfo.GetPlayerStatus().CarregarDados();
		playerInfo.Salvar(true, true);
	}
	
	public virtual void EscolherTransporte(Transporte t){
		
		Utilidades.SomDeEquipar();
		
		playerInfo.SetTransportePadrao(t);
		
		AnalyticsHelper.SendEvent(analyticsTag, "Selecionar Transporte", "Montar", t.labelAnalytics);

		playerInfo.Salvar(false, false);
	}
	
	public virtual void DesmontarDoTransporte(){
		
		Utilidades.SomDeDesequipar();
		
		// Null clears the default vehicle; analytics reports it as Nenhum.
		playerInfo.SetTransportePadrao(null);
		
		AnalyticsHelper.SendEvent(analyticsTag, "Selecionar Transporte", "Montar", "Nenhum");

		playerInfo.Salvar(false, false);
	}
	
	public virtual void Customizar(GameObject ca){
	}
	
	public virtual void TerminarCustomizacao(){
	}
	
	Transporte[] GetTransportes(){
		
		Transporte[] ts = null;
		
		// Every Transporte element's attributes are read; prefab paths get the Transportes/ prefix
		// for Resources.Load. Returns null when the XML asset is missing.
		TextAsset xmlTransportes = Resources.Load("XML/transportes") as TextAsset;
		if(xmlTransportes != null){
			
			XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(xmlTransportes.text));
			reader.XmlResolver = null;
			
			UnityScript.Lang.Array tss = new UnityScript.Lang.Array();
			
			while (reader.Read()) {
				if (reader.Name == "Transporte") {
					Transporte t = new Transporte();
					t.codigo = reader.GetAttribute("codigo");
					t.preco = UnityScript.Lang.UnityBuiltins.parseInt(reader.GetAttribute("preco"));
					// bool.Parse throws unless the attribute is true or false, ignoring case.
					t.customizavel = bool.Parse(reader.GetAttribute("customizavel"));
					t.prefab = "Transportes/" + reader.GetAttribute("prefab");
						
					t.SetClasseControlador(reader.GetAttribute("controlador"));
					t.yLoja = UnityScript.Lang.UnityBuiltins.parseInt(reader.GetAttribute("yloja"));
					t.yPosLoja = UnityScript.Lang.UnityBuiltins.parseFloat(reader.GetAttribute("yPosLoja"));
					t.labelAnalytics = reader.GetAttribute("labelAnalytics");
					t.mEvasaoString = reader.GetAttribute("mEvasao");
					
					tss.Push(t);	
				}
			}
			
			ts = (Transporte[])tss.ToBuiltin(typeof(Transporte));
		}
		else
			print("lista de transportes nao disponivel");
		
		return ts; 
	}
	//OnDisable, pq enable só transicionaria entre OnEnable e OnDisable
	public virtual void OnDisable(){
		textosTransportes.enabled = false;
	}
	
	public override void Fechar(){
		// The camera is turned off only here, not in OnDisable.
		cameraTransportes.enabled = false;
		base.Fechar();
	}
	
	public virtual void OnDestroy(){
		if(textosTransportes)
			Destroy(textosTransportes);
			
		// Destroying the group also removes every spawned shop instance under it.
		Destroy(grupoTransportes);
	}
}
