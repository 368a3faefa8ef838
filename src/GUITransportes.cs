/*
 * Draws the vehicle selection menu on top of logic inherited from MenuTransportes, which holds
 * transportes, indiceTransporte, transporteVisualizado and the buy, mount, customize and close
 * actions. OnGUI picks one of three layouts by state: only a back button while customizando, an
 * empty bar while carregandoTransportes, and otherwise the carousel. The carousel has arrows and
 * an action button chosen by ownership and coins. Update mirrors the arrows and the back button
 * for gamepad or keyboard, and AcionarBotao triggers the mount and buy actions by name one frame
 * later.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GUITransportes : MenuTransportes
{
	GUIRects guiRects;
	GUISkin guiSkin;
	string btAtivo;
	Textos textos;
	
	/// <summary>
	/// Caches the skin, layout rects and text provider that OnGUI reads.
	/// </summary>
	override public void Start()
	{
		guiSkin = Resources.Load("Skins/Interface") as GUISkin;
		guiRects = GUIRects.GetInstance();
		textos = Textos.GetInstance();
	}

	override public void OnEnable()
	{
		base.OnEnable();
		AnalyticsHelper.SendScreenView(analyticsTag);
	}
	
	override public void OnGUI()
	{
		// While the store is open this menu draws nothing.
		if(MenuLoja.LojaAberta()) return;
		
		GUI.matrix = guiRects.matrix;
		if(guiSkin) GUI.skin = guiSkin;

		// When HUDCompacto returns true, the store is opened.
		if(PlayerHUD.HUDCompacto(playerStatus.GetMoedas(), playerStatus.GetEsmeraldas()))
		{
			menuPrincipal.AbrirLoja();
		}
		
		if(customizando)
		{
			GUI.BeginGroup(guiRects.btVoltar);
				if(GUI.Button(new Rect(0, 0, 109, 94), "", "botao")) TerminarCustomizacao();
				GUI.Label(new Rect(24, 24, 54, 40), "", "setaParaEsquerda");
			GUI.EndGroup();
		}
		else if(carregandoTransportes)
		{
			GUI.BeginGroup(guiRects.grTransportes);
			
			GUI.BeginGroup(new Rect(146, 596, 990, 128));
				GUI.Label(new Rect(0, 0, 990, 128), "", "boxBgTransparente");
			GUI.EndGroup();

			GUI.EndGroup();
		}
		else
		{
			GUI.BeginGroup(guiRects.grTransportes);

			GUI.BeginGroup(new Rect(146, 950, 670, 400));
				GUI.Label(new Rect(0, 0, 670f, 150), "", "boxBgTransparente");
				
				// Arrows are live only within 0 to Length-1, so with 3 vehicles index 2 shows an
				// inactive right arrow; Update uses the same bounds.
				if(indiceTransporte > 0)
				{
					if(GUI.Button(new Rect(22f, 30f, 109, 94), "<<", "botao")) TransporteAnterior();
				}
				else
					GUI.Label(new Rect(22f, 30f, 109, 94), "<<", "botaoInativo");

				if(indiceTransporte < transportes.Length - 1)
				{
					if(GUI.Button(new Rect(543f, 30f, 109, 94), ">>", "botao")) ProximoTransporte();
				}
				else
					GUI.Label(new Rect(543f, 30f, 109, 94), ">>", "botaoInativo");
					
				GUI.Box(new Rect(148f, 4f, 374f, 146f), "", "bgFaixaHorizontal");
				GUI.Label(new Rect(148, 2f, 4f, 146f), "", "4x4branco");
				GUI.Label(new Rect(148f, 60f, 366f, 4f), "", "4x4branco");
				GUI.Label(new Rect(518f, 2f, 4f, 146f), "", "4x4branco");

				if(transporteVisualizado != null)
				{
					GUI.Label(new Rect(160f, 14f, 350f, 50f), textosTransportes.GetNome(transporteVisualizado.codigo), "textoMedioGrandeCentro");
					GUI.Label(new Rect(160f, 60f, 350f, 100f), textos.GetTexto(TextosEnum.EVASAO)+": +"+transporteVisualizado.mEvasaoString+"%", "textoNormalCentro");					
					
					Rect btComprarRect = new Rect(210f, 220f, 240f, 100f);
					// For an owned vehicle the main button toggles: it dismounts the current
					// default or mounts any other owned one. The customize button opens the
					// vehicle's instanciaLoja.
					if(playerInfo.GetTransportesAdquiridos().Contains(transporteVisualizado.codigo))
					{
						if(playerInfo.GetTransportePadrao().codigo == transporteVisualizado.codigo)
						{
							if(GUI.Button(btComprarRect, textos.GetTexto(TextosEnum.DESMONTAR), "botao"))
							{
								DesmontarDoTransporte();
							}
						}else
						{
							if(GUI.Button(btComprarRect, textos.GetTexto(TextosEnum.MONTAR), "botaoVerde"))
							{
								EscolherTransporte(transporteVisualizado);
							}
						}
					
						if(transporteVisualizado.customizavel)
						{							
							if(GUI.Button(new Rect(418f, 30f, 94, 94), "", "botao"))
							{
								Customizar(transporteVisualizado.instanciaLoja);
							}
							GUI.Label(new Rect(438f, 49f, 47, 46), "", "btCustomizar");
						}
					}
					else //Transporte ainda não foi adquirido
					{
						// A vehicle not yet owned can be bought only with enough coins. Otherwise
						// the price is shown inactive with a store button beside it, shifted 250
						// right and made 50 narrower, giving x 460 and width 190.
						if(playerInfo.GetPlayerStatus().GetMoedas() >= transporteVisualizado.preco)
						{
							if(GUI.Button(btComprarRect, transporteVisualizado.preco.ToString(), "botaoDeMoeda"))
							{
								ComprarTransporte(transporteVisualizado);
							}
						}
						else
						{
							GUI.Label(btComprarRect, transporteVisualizado.preco.ToString(), "botaoDeMoedaInativo"); //caixa de preco
							var btComprarMoedasRect = btComprarRect;
							btComprarMoedasRect.x += 250;
							btComprarMoedasRect.width -= 50;
							
							if(GUI.Button(btComprarMoedasRect, textos.GetTexto(TextosEnum.ADQUIRIR_MOEDAS), "botao"))
							{
								menuPrincipal.AbrirLoja();
							}
						}
						
						// The coin icon is drawn after the price button so it sits on top of it.
						GUI.Label(new Rect(232f, 242, 50, 50), "", "moeda"); //simbolo de moeda
										
						if(transporteVisualizado.customizavel)
						{
							GUI.Label(new Rect(418f, 30f, 94f, 94f), "", "botaoInativo"); //Caixa de Customizar
							GUI.Label(new Rect(438f, 49f, 47, 46), "", "btCustomizar");
						}
					}
				}
			
			GUI.EndGroup();
			
			GUI.EndGroup();
	
			
			GUI.BeginGroup(guiRects.btVoltar);
				if(GUI.Button(new Rect(00f, 00f, 109, 94), "", "botao")) Fechar();
				
				GUI.Label(new Rect(24f, 24f, 54, 40), "", "setaParaEsquerda");
			GUI.EndGroup();
		}
	}
	
	override public void Update()
	{
		// All input is ignored while the store component is enabled.
		if(menuPrincipal.loja.enabled == true) return;
		
		if(Input.GetButtonDown("Back"))
		{
			if(customizando) TerminarCustomizacao();
			else Fechar();
		}

		// During customization only Back is handled, so the horizontal axis cannot change the
		// vehicle.
		if(customizando) return;
		
		if(Input.GetButtonDown("Horizontal"))
		{
			if(Input.GetAxis("Horizontal") > 0)
				if(indiceTransporte < transportes.Length -1) ProximoTransporte();
			if(Input.GetAxis("Horizontal") < 0)
				if(indiceTransporte > 0) TransporteAnterior();
		}
	}

	/// <summary>
	/// Waits one frame, then repeats the on-screen buttons' checks before acting.
	/// transporteVisualizado is read without a null check, and names other than btUsar and
	/// btComprar do nothing.
	/// </summary>
	virtual public IEnumerator AcionarBotao(string _bt)
	{
		yield return null;

		switch (_bt)
		{
			case "btUsar":
				if(playerInfo.GetTransportesAdquiridos().Contains(transporteVisualizado.codigo) && playerInfo.GetTransportePadrao().codigo != transporteVisualizado.codigo)
					EscolherTransporte(transporteVisualizado);
				break;

			case "btComprar":
				if(!playerInfo.GetTransportesAdquiridos().Contains(transporteVisualizado.codigo) && playerInfo.GetPlayerStatus().GetMoedas() >= transporteVisualizado.preco)
					ComprarTransporte(transporteVisualizado);
				break;			
		}
	}

}
