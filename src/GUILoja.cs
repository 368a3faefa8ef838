/*
 * Draws the shop screen with Unity's immediate-mode GUI and passes clicks to the state and
 * purchase methods inherited from MenuLoja. Start loads the skins and caches the shared GUIRects
 * and Textos instances, which OnGUI uses on every pass, so Start has to run before the first
 * OnGUI. Each OnGUI pass reads GetEstadoLoja(), tipoLoja and tipoItens to choose one view: a
 * status message while the shop is in a non-idle state, a grid of coin or emerald packs, a single
 * product with a restore button, or a free gift. Clicks go to ComprarProduto, RemoverAds,
 * ResgatarCompras, EntregarBrinde and Fechar. Update closes the shop on the "Back" input under the
 * same state rule as the on-screen back button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUILoja : MenuLoja
{
	/// <summary>
	/// Sets the tag that OnEnable sends as the screen view. A subclass can overwrite it before it
	/// calls base.OnEnable.
	/// </summary>
	public GUILoja()
	{
        tagAnalytics = "Menu Loja";
	}

    public override void Start()
    {
        base.Start();

        // guiSkin is loaded again on every Start. lojaGuiSkin is loaded only when no skin is
        // assigned yet, so a shop skin that is already set is kept.
        guiSkin = Resources.Load("Skins/Interface") as GUISkin;
        if(!lojaGuiSkin)
            lojaGuiSkin = Resources.Load("Skins/LojaGuiSkin") as GUISkin;

        // These are cached here because OnGUI dereferences guiRects and textos on every pass
        // without null checks.
        guiRects = GUIRects.GetInstance();
        textos = Textos.GetInstance();

        // Turns on the coin and emerald HUD in OnGUI. GUILojaInGame turns it off again after it
        // calls this Start.
        usarGUIAntigo = true;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Runs on every enable, so each reopening of the shop is reported, not only the first one.
        AnalyticsHelper.SendScreenView(tagAnalytics);
    }

    public override void OnGUI()
    {
        // Applies the shared matrix, so every Rect below is in the coordinate space that GUIRects
        // maps to the screen, not in raw pixels.
        GUI.matrix = guiRects.matrix;

        if(guiSkin)
            GUI.skin = guiSkin;

        // The HUD is drawn before the shop group opens, so its coordinates are not offset by
        // grLoja.
        if(usarGUIAntigo)
            PlayerHUD.HUDSemBotaoLoja(playerStatus.GetMoedas(), playerStatus.GetEsmeraldas());

        arrayBotoes = new UnityScript.Lang.Array();

        // This group and the inner group opened below must be matched by the two EndGroup calls
        // near the end of the method. Rects inside the inner group are relative to this one.
        GUI.BeginGroup(guiRects.grLoja);

        GUI.Label(new Rect(158, 120, 658, 906), string.Empty, "boxBgTransparente");

        // The free gift view (tipoLoja 3) draws no title and no separator line.
        if(tipoLoja != 3)
        {
            GUI.Label(guiRects.lbTituloMenus, textos.GetTexto(TextosEnum.LOJA), "textoGrandeCentro");
            GUI.Label(new Rect(160, 316, 654, 4), string.Empty, "4x4branco");
        }
    
        GUI.BeginGroup(new Rect(0, 0, 976, 1080));

        // The status message shows only in states other than AGUARDANDO_USUARIO, and never for
        // tipoLoja 3. The gift view takes the else branch in every state, so its button stays
        // drawn even while the shop is in states such as COMPRANDO.
        if(GetEstadoLoja() != EstadoLoja.AGUARDANDO_USUARIO && tipoLoja != 3)
        {
            // Fallback text for any state that none of the checks below match.
            var aviso = "...";

            // Most states add "..." to the localized text. INDISPONIVEL and PRODUTO_JA_ADQUIRIDO
            // show their text without it.
            if(GetEstadoLoja() == EstadoLoja.BUSCANDO)
                aviso = textos.GetTexto(TextosEnum.FR010) + "...";
            else if(GetEstadoLoja() == EstadoLoja.INDISPONIVEL)
                aviso = textos.GetTexto(TextosEnum.FR011);
            else if(GetEstadoLoja() == EstadoLoja.ENTREGANDO)
                aviso = textos.GetTexto(TextosEnum.FR012) + "...";
            else if(GetEstadoLoja() == EstadoLoja.CONECTANDO)
                aviso = textos.GetTexto(TextosEnum.CONECTANDO) + "...";
            else if(GetEstadoLoja() == EstadoLoja.COMPRANDO)
                aviso = textos.GetTexto(TextosEnum.TRABALHANDO) + "...";   
            else if(GetEstadoLoja() == EstadoLoja.BUSCANDO_COMPRADOS)
                aviso = textos.GetTexto(TextosEnum.FR015) + "...";
            else if(GetEstadoLoja() == EstadoLoja.COMPRAS_NAO_ENCONTRADAS)
                aviso = textos.GetTexto(TextosEnum.FR016) + "...";
            else if(GetEstadoLoja() == EstadoLoja.COMPRAS_RESGATADAS)
                aviso = textos.GetTexto(TextosEnum.FR017) + "...";
            else if(GetEstadoLoja() == EstadoLoja.PRODUTO_JA_ADQUIRIDO)
                aviso = textos.GetTexto(TextosEnum.FR025);
               
            GUI.Label(new Rect(170, 500, 640, 50), aviso, "textoMedioGrandeCentro");
        }
        else
        {
            // The shop skin applies only to the product widgets. It is set back to guiSkin after
            // the inner group closes, so the back button is drawn with the interface skin.
            if(lojaGuiSkin)
                GUI.skin = lojaGuiSkin;

            // tipoLoja 0 is the pack shop: a two-tab switch for coins and emeralds, then a 3x2
            // grid.
            if(tipoLoja == 0)
            {
                GUI.BeginGroup(new Rect(172, 245, 450, 72));

                // The active tab is drawn as a highlighted label and the other tab as a button.
                // The icons are drawn at the same spots in both cases.
                if(tipoItens == 0)
                {
                    GUI.Label(new Rect(0, 0, 109, 100), string.Empty, "botaoSelecionado");
                    GUI.Label(new Rect(25, 16, 50, 50), string.Empty, "moeda");
    
                    if(GUI.Button(new Rect(100, 0, 109, 100), string.Empty, "botao"))
                    {
                        // The grid checks below are separate ifs that read tipoItens after this
                        // assignment, so the new grid is drawn in the same pass as the click. For
                        // example, a change from 0 to 1 skips the coin block and draws products 6
                        // to 11.
                        tipoItens = 1;
                        Utilidades.SomDeClique();
                    }

                    GUI.Label(new Rect(126, 21, 50, 40), string.Empty, "esmeraldas00");
                }
                else if(tipoItens == 1)
                {
                    if(GUI.Button(new Rect(0, 0, 109, 100), string.Empty, "botao"))
                    {
                        tipoItens = 0;
                        Utilidades.SomDeClique();
                    }

                    GUI.Label(new Rect(25, 16, 50, 50), string.Empty, "moeda");
                    GUI.Label(new Rect(100, 0, 109, 100), string.Empty, "botaoSelecionado");
                    GUI.Label(new Rect(126, 21, 50, 40), string.Empty, "esmeraldas00");
                }

                GUI.EndGroup();

                // Coin packs are produtos[0] to produtos[5]. Cells sit at x 215, 405 and 595 (190
                // apart) and y 422 and 674 (252 apart), so index 4 is the middle column, bottom
                // row. produtos must hold at least 12 entries here.
                if(tipoItens == 0)
                {
                    GUI.BeginGroup(new Rect(215, 422, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxMoedas");
                    GUI.Label(new Rect(40, 54, 94, 120), string.Empty, "moedas00");

                    // An empty price string marks the product as unavailable and puts an inactive
                    // label where the buy button would be. Any other price is shown as the button
                    // text.
                    if(produtos[0].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[0].preco, "botao"))
                            ComprarProduto(produtos[0]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    // The quantity label is drawn last, so it sits over the top of the cell
                    // background.
                    GUI.Label(new Rect(0, 12, 170, 30), produtos[0].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(405, 422, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxMoedas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "moedas01");

                    if(produtos[1].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[1].preco, "botao"))
                            ComprarProduto(produtos[1]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[1].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(595, 422, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxMoedas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "moedas02");

                    if(produtos[2].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[2].preco, "botao"))
                            ComprarProduto(produtos[2]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[2].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(215, 674, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxMoedas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "moedas03");

                    if(produtos[3].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[3].preco, "botao"))
                            ComprarProduto(produtos[3]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[3].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(405, 674, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxMoedas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "moedas04");

                    if(produtos[4].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[4].preco, "botao"))
                            ComprarProduto(produtos[4]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[4].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(595, 674, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxMoedas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "moedas_p018");

                    if(produtos[5].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[5].preco, "botao"))
                            ComprarProduto(produtos[5]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[5].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();
                }

                // Emerald packs are produtos[6] to produtos[11] in the same 3x2 layout: 6 at top
                // left through 11 at bottom right, each on the emerald background. The same
                // empty-price rule applies.
                if(tipoItens == 1)
                {
                    GUI.BeginGroup(new Rect(215, 422, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxEsmeraldas");
                    GUI.Label(new Rect(34, 70, 100, 77), string.Empty, "esmeraldas00");

                    if(produtos[6].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[6].preco, "botao"))
                            ComprarProduto(produtos[6]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[6].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(405, 422, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxEsmeraldas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "esmeraldas01");

                    if(produtos[7].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[7].preco, "botao"))
                            ComprarProduto(produtos[7]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[7].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(595, 422, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxEsmeraldas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "esmeraldas02");

                    if(produtos[8].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[8].preco, "botao"))
                            ComprarProduto(produtos[8]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[8].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(215, 674, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxEsmeraldas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "esmeraldas_p007");

                    if(produtos[9].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[9].preco, "botao"))
                            ComprarProduto(produtos[9]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[9].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(405, 674, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxEsmeraldas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "esmeraldas04");

                    if(produtos[10].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[10].preco, "botao"))
                            ComprarProduto(produtos[10]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[10].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(595, 674, 170, 250));

                    GUI.Label(new Rect(0, 0, 170, 208), string.Empty, "bgBoxEsmeraldas");
                    GUI.Label(new Rect(0, 54, 170, 120), string.Empty, "esmeraldas_p023");

                    if(produtos[11].preco != string.Empty)
                    {
                        if(GUI.Button(new Rect(-5, 171, 185, 78), produtos[11].preco, "botao"))
                            ComprarProduto(produtos[11]);
                    }
                    else
                        GUI.Label(new Rect(-5, 171, 185, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                    GUI.Label(new Rect(0, 12, 170, 30), produtos[11].GetQuantidadeString(), "textoNormalCentro");

                    GUI.EndGroup();
                }
            }
            else if(tipoLoja == 1)
            {
                // tipoLoja 1 shows only produtos[12], so produtos needs at least 13 entries. Its
                // button calls RemoverAds, not ComprarProduto.
                GUI.BeginGroup(new Rect(200, 460, 640, 360));

                if(produtos[12].preco != string.Empty)
                {
                    if(GUI.Button(new Rect(28, 260, 180, 78), produtos[12].preco, "botao"))
                        RemoverAds();
                }
                else
                    GUI.Label(new Rect(0, 164, 238, 78), textos.GetTexto(TextosEnum.INDISPONIVEL), "botaoInativo");

                GUI.Label(new Rect(0, 0, 560, 120), produtos[12].nome, "textoGrandeEsquerda");
                GUI.Label(new Rect(0, 120, 560, 120), produtos[12].descricao, "textoMedioEsquerda");

                GUI.EndGroup();

                // The restore button is drawn outside the product group, so it shows whether or
                // not produtos[12] has a price.
                if(GUI.Button(new Rect(320, 900, 350, 78), textos.GetTexto(TextosEnum.RESGATAR_COMPRAS), "botao"))
                    ResgatarCompras();
            }
            else if(tipoLoja == 3)
            {
                // tipoLoja 3 is the free gift. Its type and quantity are read again from
                // PushNotificationsHelper on every pass.
                GUI.BeginGroup(new Rect(360, 422, 270, 350));

                // If the type is neither ESMERALDAS nor MOEDAS, no background, icon or amount
                // label is drawn, but the GRATIS button still is.
                if(PushNotificationsHelper.GetTipoDeBrinde() == TipoDeBrinde.ESMERALDAS)
                {
                    GUI.Label(new Rect(0, 0, 270, 308), string.Empty, "bgBoxEsmeraldas");
                    GUI.Label(new Rect(80, 130, 120, 90), string.Empty, "esmeraldas00");
                }
                else if(PushNotificationsHelper.GetTipoDeBrinde() == TipoDeBrinde.MOEDAS)
                {
                    GUI.Label(new Rect(0, 0, 270, 308), string.Empty, "bgBoxMoedas");
                    GUI.Label(new Rect(80, 130, 120, 90), string.Empty, "moedas00");
                }

                // The button passes the current type and quantity to EntregarBrinde.
                if(GUI.Button(new Rect(22, 271, 235, 78), textos.GetTexto(TextosEnum.GRATIS), "botao"))   
                    EntregarBrinde(PushNotificationsHelper.GetTipoDeBrinde(), PushNotificationsHelper.GetQuantidade());

                // The amount label is drawn after the button, near the top of the box. A quantity
                // of 50 shows as "50 " followed by the localized word for the gift type.
                if(PushNotificationsHelper.GetTipoDeBrinde() == TipoDeBrinde.ESMERALDAS)
                    GUI.Label(new Rect(0, 25, 270, 30), PushNotificationsHelper.GetQuantidade() + " " + textos.GetTexto(TextosEnum.ESMERALDAS), "textoNormalCentro");
                else if(PushNotificationsHelper.GetTipoDeBrinde() == TipoDeBrinde.MOEDAS)
                    GUI.Label(new Rect(0, 25, 270, 30), PushNotificationsHelper.GetQuantidade() + " " + textos.GetTexto(TextosEnum.MOEDAS), "textoNormalCentro");

                GUI.EndGroup();
            }
        }

        // Closes the inner group; the next EndGroup closes grLoja.
        GUI.EndGroup();

        if(guiSkin)
            GUI.skin = guiSkin;

        GUI.EndGroup();

        // The back button appears only in the idle or unavailable states, so no on-screen button
        // closes the shop in other states such as COMPRANDO. It is also hidden while a gamepad is
        // in use, and then only the "Back" input in Update closes the shop.
        if(GetEstadoLoja() == EstadoLoja.AGUARDANDO_USUARIO || GetEstadoLoja() == EstadoLoja.INDISPONIVEL)
            if(!GameInfo.UtilizandoGamepad())
            {
                GUI.BeginGroup(guiRects.btVoltar);

                if(GUI.Button(new Rect(0, 0, 109, 94), string.Empty, "botao"))
                    Fechar();

                GUI.Label(new Rect(24, 24, 54, 40), string.Empty, "setaParaEsquerda");

                GUI.EndGroup();
            }
    }

    public override void Update()
    {
        // Uses the same two states as the back button but does not check for a gamepad, so the
        // "Back" input works with any device.
        if(GetEstadoLoja() == EstadoLoja.INDISPONIVEL || GetEstadoLoja() == EstadoLoja.AGUARDANDO_USUARIO)
            if(Input.GetButtonDown("Back"))
                Fechar();
    }
}
