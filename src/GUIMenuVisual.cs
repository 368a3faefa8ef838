/*
 * Drives the accessory customization screen. On enable it plays the "visual" animation, records
 * this object's pose and moves it to a preset view, then hides the player model and shows the
 * cover and glasses groups. OnGUI draws tabs for covers, clothes and glasses, a pager through the
 * parts of the chosen type, and a buy, equip or tweet action for the part on view, with a confirm
 * dialog for the tweeted free item. Every move goes through AnimarCamera, whose animandoCamera
 * flag hides the GUI and blocks Back until the move ends. Sair undoes the setup, returns to the
 * recorded pose and only then calls Fechar.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIMenuVisual : CustomizarQualario
{
    public Texture2D btCoberturas;

    public Texture2D btRoupas;

    public Texture2D btOculos;

    private GUIRects guiRects;

    private GUISkin guiSkin;

    /// <summary>
    /// Name of the control given keyboard focus on the latest OnGUI pass.
    /// </summary>
    private string btAtivo;

    private Textos textos;

    private TextosAcessorios textosAcessorios;

    public CameraNoMenu cameraDoMenu;

    /// <summary>
    /// True while AnimarCamera runs; OnGUI draws nothing and Back is ignored while it is set.
    /// </summary>
    private bool animandoCamera;

    /// <summary>
    /// Pose stored when the screen opens, before the first move, so Sair can return to it.
    /// </summary>
    private Vector3 posInicialDaCamera;

    private Quaternion anguloInicialDaCamera;

    public Animation animacoesQualario;

    /// <summary>
    /// Set by the tweet button; the confirm dialog replaces the part panel until yes, no or Back
    /// clears it.
    /// </summary>
    private bool pegandoItemGratis;

    /// <summary>
    /// Set once Sair starts, so neither the back button nor Back input can start it again;
    /// Configurar clears it.
    /// </summary>
    private bool saindo;

    public override void Start()
    {
        guiSkin = Resources.Load("Skins/Interface") as GUISkin;
        guiRects = GUIRects.GetInstance();
        textos = Textos.GetInstance();
        // Added as a component here, so it is still null during the first OnEnable, which Unity
        // runs before Start; OnEnable and Sair therefore check it before use.
        textosAcessorios = (TextosAcessorios)gameObject.AddComponent(typeof(TextosAcessorios));
    }

    public override void OnEnable()
    {
        base.OnEnable();
        AnalyticsHelper.SendScreenView(analyticsTag);
        if (textosAcessorios)
        {
            textosAcessorios.enabled = true;
        }
        StartCoroutine(Configurar());
    }

    public virtual System.Collections.IEnumerator Configurar()
    {
        saindo = false;
        animacoesQualario.CrossFade("visual");
        // Captured before AnimarCamera starts, so it is the pose Sair later restores.
        posInicialDaCamera = transform.position;
        anguloInicialDaCamera = transform.rotation;
        StartCoroutine(AnimarCamera(new Vector3(-0.68f, 1.09f, -1.82f), new Vector3(0f, 20f, 0f), 1f));
        // Waits for the move to finish, so the player model is hidden and the groups shown only
        // once the view has arrived.
        while (animandoCamera)
        {
            yield return null;
        }
        PlayerVisual.GetInstance().Desativar();
        if (grupoDasCoberturas)
        {
            grupoDasCoberturas.SetActive(true);
        }
        if (grupoDosOculos)
        {
            grupoDosOculos.SetActive(true);
        }
    }

    public virtual System.Collections.IEnumerator AnimarCamera(Vector3 posFinal, Vector3 _rotFinal, float vl)
    {
        animandoCamera = true;
        Vector3 posInicial = transform.position;
        Quaternion rotInicial = transform.rotation;
        Quaternion rotFinal = default(Quaternion);
        // Rotation uses the same fraction as the position, so how fast it turns depends on the
        // path length and not on the angle to turn.
        rotFinal.eulerAngles = _rotFinal;
        float startTime = Time.time;
        float speed = 4f;
        if (vl > 0)
        {
            speed *= vl;
        }
        float journeyLength = Vector3.Distance(posInicial, posFinal);
        float distCovered = (Time.time - startTime) * speed;
        float fracJourney = distCovered / journeyLength;
        // The fraction is recomputed and applied before each yield, so the frame where it reaches
        // 1 still sets the final pose before the loop ends.
        while (fracJourney < 1)
        {
            distCovered = (Time.time - startTime) * speed;
            fracJourney = distCovered / journeyLength;
            transform.position = Vector3.Lerp(posInicial, posFinal, fracJourney);
            transform.rotation = Quaternion.Slerp(rotInicial, rotFinal, fracJourney);
            yield return null;
        }
        animandoCamera = false;
    }

    public override void OnGUI()
    {
        // Hides the whole screen while the shop is open or the view is moving, so no tab or buy
        // button can be pressed mid-move.
        if (MenuLoja.LojaAberta() || animandoCamera)
        {
            return;
        }
        GUI.matrix = guiRects.matrix;
        if (guiSkin)
        {
            GUI.skin = guiSkin;
        }
        if (PlayerHUD.HUDCompacto(playerStatus.GetMoedas(), playerStatus.GetEsmeraldas()))
        {
            menuPrincipal.AbrirLoja();
        }
        // The confirm dialog replaces the tabs, pager and part panel. Yes starts TweetarVisual for
        // the part on view, and either answer closes the dialog.
        if (pegandoItemGratis)
        {
            GUI.BeginGroup(guiRects.grCustomizarCamelo);
            GUI.BeginGroup(new Rect(316f, 220f, 688f, 400f));
            GUI.Label(new Rect(0f, 0f, 648f, 400f), string.Empty, "boxBgTransparente");
            // The part's name is inserted into the FR029 text in green through rich-text color
            // tags.
            GUI.Label(new Rect(10f, 30f, 628f, 250f), textos.GetTextoReplace(TextosEnum.FR029, "<color='green'>" + textosAcessorios.GetNome(parteVisualizada.codigo) + "</color>"), "textoMedioGrandeCentro");
            if (GUI.Button(new Rect(20f, 290f, 150f, 100f), textos.GetTexto(TextosEnum.SIM), "botao"))
            {
                StartCoroutine(TweetarVisual(parteVisualizada));
                pegandoItemGratis = false;
            }
            if (GUI.Button(new Rect(488f, 290f, 150f, 100f), textos.GetTexto(TextosEnum.NAO), "botao"))
            {
                pegandoItemGratis = false;
            }
            GUI.EndGroup();
            GUI.EndGroup();
        }
        else
        {
            GUI.BeginGroup(guiRects.grCustomizarCamelo);
            GUI.BeginGroup(new Rect(304f, 808f, 254f, 72f));
            // An active tab shows as a selected label. Otherwise a button switches the part type
            // and moves the view to that type's preset pose.
            if (tipoDeParte == TipoDeParteQualario.COBERTURA)
            {
                GUI.Label(new Rect(2f, 2f, 94f, 100f), string.Empty, "botaoSelecionado");
            }
            else if (GUI.Button(new Rect(2f, 2f, 94f, 100f), string.Empty, "botao") && !animandoCamera)
            {
                TrocarSelecaoDeParte(TipoDeParteQualario.COBERTURA);
                StartCoroutine(AnimarCamera(new Vector3(-0.68f, 1.09f, -1.82f), new Vector3(0f, 20f, 0f), 1f));
            }
            GUI.Label(new Rect(22f, 26f, 54f, 29f), btCoberturas);
            if (tipoDeParte == TipoDeParteQualario.ROUPA)
            {
                GUI.Label(new Rect(86f, 2f, 94f, 100f), string.Empty, "botaoSelecionado");
            }
            else if (GUI.Button(new Rect(86f, 2f, 94f, 100f), string.Empty, "botao") && !animandoCamera)
            {
                TrocarSelecaoDeParte(TipoDeParteQualario.ROUPA);
                StartCoroutine(AnimarCamera(new Vector3(-0.75f, 0.85f, -2.05f), new Vector3(12f, 20f, 0f), 1f));
            }
            GUI.Label(new Rect(108f, 22f, 52f, 41f), btRoupas);
            if (tipoDeParte == TipoDeParteQualario.OCULOS)
            {
                GUI.Label(new Rect(170f, 2f, 94f, 100f), string.Empty, "botaoSelecionado");
            }
            else if (coberturaVisualizada.ocultarOculos)
            {
                GUI.Label(new Rect(170f, 2f, 94f, 100f), string.Empty, "botaoInativo");
            }
            else if (GUI.Button(new Rect(170f, 2f, 94f, 100f), string.Empty, "botao") && !animandoCamera)
            {
                TrocarSelecaoDeParte(TipoDeParteQualario.OCULOS);
                StartCoroutine(AnimarCamera(new Vector3(-0.52f, 1.15f, -1.28f), new Vector3(0f, 20f, 0f), 1f));
            }
            GUI.Label(new Rect(188f, 20f, 60f, 47f), btOculos);
            GUI.EndGroup();
            GUI.BeginGroup(new Rect(300f, 880f, 380f, 500f));
            GUI.Label(new Rect(0f, 0f, 380f, 400f), string.Empty, "boxBgTransparente");
            // indiceParte is zero-based, so at 0 the back arrow is inactive, and the counter adds
            // one: index 0 with a maximum of 4 reads 1/5.
            if (indiceParte > 0)
            {
                if (GUI.Button(new Rect(22f, 290f, 109f, 94f), "<<", "botao"))
                {
                    ParteAnterior();
                }
            }
            else
            {
                GUI.Label(new Rect(22f, 290f, 109f, 94f), "<<", "botaoInativo");
            }
            GUI.Label(new Rect(116f, 290f, 140f, 94f), indiceParte + 1 + "/" + (maxIndiceParte + 1), "textoNormalCentro");
            if (indiceParte < maxIndiceParte)
            {
                if (GUI.Button(new Rect(256f, 290f, 109f, 94f), ">>", "botao"))
                {
                    ProximaParte();
                }
            }
            else
            {
                GUI.Label(new Rect(256f, 290f, 109f, 94f), ">>", "botaoInativo");
            }
            GUI.Label(new Rect(4f, 126f, 372f, 4f), string.Empty, "4x4branco");
            GUI.Label(new Rect(4f, 268f, 372f, 4f), string.Empty, "4x4branco");
            if (parteVisualizada)
            {
                GUI.Label(new Rect(15f, 14f, 350f, 112f), textosAcessorios.GetNome(parteVisualizada.codigo), "textoMedioGrandeCentro");
                // On OUYA without premium access, the panel shows only the price or the free label
                // of parts not yet owned, and draws no buy, tweet or equip control for any part.
                if (GameInfo.GetTipoAndroid() == TipoAndroid.OUYA && !PlayerInfo.GetPlayerInfo().acessoPremium)
                {
                    if (!playerInfo.GetVisualAdquirido().Contains(parteVisualizada.codigo))
                    {
                        if (parteVisualizada.preco > 0)
                        {
                            GUI.Label(new Rect(80f, 170f, 48f, 48f), string.Empty, "moeda");
                            // The "0,0" pattern adds group separators for the current culture and
                            // keeps at least two digits, so 5 shows as 05.
                            GUI.Label(new Rect(150f, 154f, 204f, 94f), parteVisualizada.preco.ToString("0,0"), "textoMedioGrandeEsquerda");
                        }
                        else
                        {
                            GUI.Label(new Rect(120f, 154f, 204f, 94f), textos.GetTexto(TextosEnum.GRATIS), "textoMedioGrandeEsquerda");
                        }
                    }
                }
                else if (playerInfo.GetVisualAdquirido().Contains(parteVisualizada.codigo))
                {
                    if (playerInfo.GetVisualAtivo(parteVisualizada.tipo) == parteVisualizada.codigo)
                    {
                        GUI.Label(new Rect(70f, 150f, 240f, 100f), textos.GetTexto(TextosEnum.VESTINDO), "botaoSelecionado");
                    }
                    else
                    {
                        // Naming and focusing the button on every pass keeps keyboard focus on the
                        // main action.
                        GUI.SetNextControlName("btEquipar");
                        GUI.FocusControl("btEquipar");
                        btAtivo = "btEquipar";
                        if (GUI.Button(new Rect(70f, 150f, 240f, 100f), textos.GetTexto(TextosEnum.VESTIR), "botao"))
                        {
                            UsarParte(parteVisualizada);
                        }
                    }
                }
                else if (parteVisualizada.tweetavel && !playerInfo.JaPegouGratis() && GameInfo.GetTipoAndroid() != TipoAndroid.OUYA)
                {
                    GUI.SetNextControlName("btTweetarEquipamento");
                    GUI.FocusControl("btTweetarEquipamento");
                    btAtivo = "btTweetarEquipamento";
                    if (GUI.Button(new Rect(70f, 150f, 240f, 100f), textos.GetTexto(TextosEnum.TWEETAR), "botao"))
                    {
                        pegandoItemGratis = true;
                    }
                }
                else
                {
                    // With enough coins the player gets a buy button, showing the price in coin
                    // style or, at price 0, the free text in plain style. Otherwise the price
                    // shows inactive, beside a button that opens the coin shop.
                    if (playerStatus.GetMoedas() >= parteVisualizada.preco)
                    {
                        GUI.SetNextControlName("btComprarEquipamento");
                        GUI.FocusControl("btComprarEquipamento");
                        btAtivo = "btComprarEquipamento";
                        string text = null;
                        string style = "botaoDeMoeda";
                        if (parteVisualizada.preco > 0)
                        {
                            text = parteVisualizada.preco.ToString();
                        }
                        else
                        {
                            text = textos.GetTexto(TextosEnum.GRATIS);
                            style = "botao";
                        }
                        if (GUI.Button(new Rect(70f, 150f, 240f, 100f), text, style))
                        {
                            ComprarParte(parteVisualizada);
                        }
                    }
                    else
                    {
                        GUI.Label(new Rect(70f, 150f, 240f, 100f), parteVisualizada.preco.ToString(), "botaoDeMoedaInativo");
                        if (GUI.Button(new Rect(70f, 410f, 240f, 100f), textos.GetTexto(TextosEnum.ADQUIRIR_MOEDAS), "botao"))
                        {
                            menuPrincipal.AbrirLoja();
                        }
                    }
                    // The coin icon is drawn after the button, so it sits on top of it in both
                    // cases.
                    GUI.Label(new Rect(92f, 172f, 50f, 50f), string.Empty, "moeda");
                }
            }
            GUI.EndGroup();
            GUI.EndGroup();
            // The on-screen back button is hidden when a gamepad is in use and once Sair has
            // started.
            if (!GameInfo.UtilizandoGamepad() && !saindo)
            {
                GUI.BeginGroup(guiRects.btVoltar);
                if (GUI.Button(new Rect(0f, 0f, 109f, 94f), string.Empty, "botao"))
                {
                    StartCoroutine(Sair());
                }
                GUI.Label(new Rect(24f, 24f, 54f, 40f), string.Empty, "setaParaEsquerda");
                GUI.EndGroup();
            }
        }
    }

    public override void Update()
    {
        base.Update();
        // While the shop component is enabled, Back belongs to the shop and is not handled here.
        if (menuPrincipal.loja.enabled)
        {
            return;
        }
        // When the free-item dialog is open, Back only closes the dialog and does not leave the
        // screen. While the camera moves, Back waits, as the hidden back button does.
        if (Input.GetButtonDown("Back") && !saindo && !animandoCamera)
        {
            if (pegandoItemGratis)
            {
                pegandoItemGratis = false;
            }
            else
            {
                StartCoroutine(Sair());
            }
        }
    }

    public virtual System.Collections.IEnumerator Sair()
    {
        // Undoes Configurar in reverse order. The player's visual is reloaded and shown, the
        // groups are hidden and the idle animation crossfaded, and Fechar runs only after the move
        // back to the stored pose.
        saindo = true;
        if (textosAcessorios)
        {
            textosAcessorios.enabled = false;
        }
        PlayerVisual.GetInstance().CarregarVisual();
        if (grupoDasCoberturas)
        {
            grupoDasCoberturas.SetActive(false);
        }
        if (grupoDosOculos)
        {
            grupoDosOculos.SetActive(false);
        }
        PlayerVisual.GetInstance().Ativar();
        animacoesQualario.CrossFade("ocioso");
        // The stored rotation is passed as Euler angles, because AnimarCamera builds its target
        // from them.
        StartCoroutine(AnimarCamera(posInicialDaCamera, anguloInicialDaCamera.eulerAngles, 1f));
        while (animandoCamera)
        {
            yield return null;
        }
        Fechar();
    }

    public virtual void OnDestroy()
    {
        // Removes the component added in Start along with this one.
        if (textosAcessorios)
        {
            UnityEngine.Object.Destroy(textosAcessorios);
        }
    }
}
