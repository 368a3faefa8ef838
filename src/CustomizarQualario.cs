/*
 * Builds and runs a character-customization menu where the player previews and equips head covers,
 * clothes and glasses. On the first enable it instantiates each part prefab into its own group,
 * sorts every list by price and adds the exclusive outfit when the player qualifies. It then finds
 * each part that is already active. Browsing moves one shared index through the list of the
 * selected category, shows that part and updates the character material. Buying, equipping and
 * free unlocks update the player data, save it and send an analytics event.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class CustomizarQualario : SubMenuPrincipal
{
    /// <summary>
    /// Anchor for the cover and glasses groups: they copy its position and rotation at setup and
    /// again in every Update, because they are not parented to it.
    /// </summary>
    public Transform cabecaDoQualario;
    public SkinnedMeshRenderer meshDoQualario;
    public VisualDoQualario[] coberturas;
    public VisualDoQualario[] roupas;
    public VisualDoQualario[] oculos;
    public VisualDoQualario roupaExclusiva;
    protected TipoDeParteQualario tipoDeParte;
    /// <summary>
    /// One cursor shared by all three categories; it holds the position in whichever list
    /// tipoDeParte currently names.
    /// </summary>
    protected int indiceParte;
    /// <summary>
    /// Last valid index of the selected list, set by TrocarSelecaoDeParte; browsing wraps at 0 and
    /// at this value.
    /// </summary>
    protected int maxIndiceParte;
    protected VisualDoQualario parteVisualizada;
    protected VisualDoQualario coberturaVisualizada;
    protected VisualDoQualario roupaVisualizada;
    protected VisualDoQualario oculosVisualizado;
    protected GameObject grupoDasCoberturas;
    protected GameObject grupoDasRoupas;
    protected GameObject grupoDosOculos;
    /// <summary>
    /// Guards the instantiation block so that re-enabling the menu reuses the instances already
    /// stored in the arrays rather than cloning them again.
    /// </summary>
    private bool setupOk = false;

    protected string analyticsTag = "Menu Visual";
    protected bool tweetandoVisual=false;

    public override void  OnEnable()
    {
        base.OnEnable();

        // After this block the three arrays hold scene instances, not the assigned prefabs.
        if (!setupOk)
        {
            grupoDasCoberturas = new GameObject("Grupo das Coberturas");
            grupoDasCoberturas.transform.position = cabecaDoQualario.position;
            grupoDasCoberturas.transform.rotation = cabecaDoQualario.rotation;
        
            if (coberturas != null)
            {
                for (var i = 0; i < coberturas.Length; i++)
                {
                    // Each cover is cloned at the head, moved under its group and given the local
                    // offset and Euler rotation stored on the part, then hidden until browsed.
                    coberturas[i] = Instantiate(coberturas[i], cabecaDoQualario.position, cabecaDoQualario.rotation);
                    coberturas[i].transform.parent = grupoDasCoberturas.transform;
                    coberturas[i].transform.localPosition = coberturas[i].posicao;
                    var quat = coberturas[i].transform.localRotation;
                    quat.eulerAngles = coberturas[i].rotacao;
                    coberturas[i].transform.localRotation = quat;
                    coberturas[i].gameObject.SetActive(false);
                }
            }

            grupoDasRoupas = new GameObject("Grupo das roupas");
            
            if (roupas != null)
            {
                for (var i = 0; i < roupas.Length; i++)
                {
                    // Clothes are cloned at the origin with no local offset because they are shown
                    // only through the texture change in TrocarParte.
                    roupas[i] = Instantiate(roupas[i], Vector3.zero, Quaternion.identity);
                    roupas[i].transform.parent = grupoDasRoupas.transform;
                    roupas[i].gameObject.SetActive(false);
                }
            }

            grupoDosOculos = new GameObject("Grupo dos Oculos");
            
            grupoDosOculos.transform.position = cabecaDoQualario.position;
            grupoDosOculos.transform.rotation = cabecaDoQualario.rotation;
        
            if (oculos != null)
            {
                for (var i = 0; i < oculos.Length; i++)
                {
                    oculos[i] = Instantiate(oculos[i], cabecaDoQualario.position, cabecaDoQualario.rotation);
                    oculos[i].transform.parent = grupoDosOculos.transform;
                    oculos[i].transform.localPosition = oculos[i].posicao;
                    var quat = oculos[i].transform.localRotation;
                    quat.eulerAngles = oculos[i].rotacao;
                    oculos[i].transform.localRotation = quat;
                    oculos[i].gameObject.SetActive(false);
                }
            }

            var arrCobertura= new List<VisualDoQualario>(coberturas);
            arrCobertura.Sort(OrdenarPartes);
            coberturas = arrCobertura.ToArray();

            var arrRoupa = new List<VisualDoQualario>(roupas);
            // The exclusive outfit joins the list only in beta builds or once its code is among
            // the player's acquired visuals, and it is added before sorting so it takes its place
            // by price.
            if ((GameInfo.EmBeta())|| (playerInfo.GetVisualAdquirido().Contains(roupaExclusiva.codigo)))
                arrRoupa.Add(roupaExclusiva);
            arrRoupa.Sort(OrdenarPartes);
            roupas = arrRoupa.ToArray();

            var arrOculos = new List<VisualDoQualario>(oculos);
            arrOculos.Sort(OrdenarPartes);
            oculos = arrOculos.ToArray();

            setupOk = true;
        }
        
        // Each call overwrites indiceParte and shows the active part of its category. This leaves
        // coberturaVisualizada, roupaVisualizada and oculosVisualizado all set, which
        // TrocarSelecaoDeParte relies on when it reads their codes.
        EncontrarIndice(playerInfo.GetVisualAtivo(TipoDeParteQualario.COBERTURA), coberturas);
        EncontrarIndice(playerInfo.GetVisualAtivo(TipoDeParteQualario.ROUPA), roupas);
        EncontrarIndice(playerInfo.GetVisualAtivo(TipoDeParteQualario.OCULOS), oculos);

        // Reselects covers so that indiceParte and maxIndiceParte point back at the cover list
        // after the glasses lookup left them on glasses.
        TrocarSelecaoDeParte(TipoDeParteQualario.COBERTURA);
    }

    /// <summary>
    /// Comparison for List.Sort that orders parts by ascending price. For example, prices 50, 0 and
    /// 20 become 0, 20 and 50. Ties keep no guaranteed order because List.Sort is not stable.
    /// </summary>
    private int OrdenarPartes(VisualDoQualario a, VisualDoQualario b){
        
        if (a.preco>b.preco)
            return 1;
        else if(a.preco<b.preco)
            return -1;
        return 0;
    }

    /// <summary>
    /// Steps back with wraparound. With 4 parts (max 3), index 0 becomes -1 and then 3.
    /// </summary>
    protected virtual void ParteAnterior(){
        Utilidades.SomDeAlternarBotoes();
        indiceParte--;
        if (indiceParte < 0)
            indiceParte = maxIndiceParte;
        TrocarParte(tipoDeParte);
    }
    
    /// <summary>
    /// Steps forward with wraparound. With max 3, index 3 becomes 4 and then 0.
    /// </summary>
    protected virtual void ProximaParte(){
        Utilidades.SomDeAlternarBotoes();
        indiceParte++;
        if(indiceParte>maxIndiceParte)
            indiceParte=0;
        TrocarParte(tipoDeParte);
    }
    
    /// <summary>
    /// Hides the previously shown part of this category, shows the part at indiceParte and records
    /// it as parteVisualizada.
    /// </summary>
    protected virtual void TrocarParte(TipoDeParteQualario tipo){
        switch(tipo){
            case TipoDeParteQualario.COBERTURA:
            {
                if(coberturaVisualizada != null)
                    coberturaVisualizada.gameObject.SetActive(false);
                coberturaVisualizada = coberturas[indiceParte];
                coberturaVisualizada.gameObject.SetActive(true);
                parteVisualizada = coberturaVisualizada;
                // Writing to sharedMaterial changes the material asset itself, so every renderer
                // that uses it also shows the new cover blend texture.
                meshDoQualario.sharedMaterial.SetTexture("_ChapeuBlendTex",parteVisualizada.texturaAO);
                break;
            }
            case TipoDeParteQualario.ROUPA:
            {
                if (roupaVisualizada != null)
                    roupaVisualizada.gameObject.SetActive(false);
                roupaVisualizada = roupas[indiceParte];
                roupaVisualizada.gameObject.SetActive(true);
                // Clothes are applied as the main texture, not as a blend map like covers and
                // glasses.
                meshDoQualario.sharedMaterial.SetTexture("_MainTex", roupaVisualizada.textura);
                parteVisualizada = roupaVisualizada;
                break;
            }
            case TipoDeParteQualario.OCULOS:
            {
                if (oculosVisualizado != null)
                    oculosVisualizado.gameObject.SetActive(false);
                oculosVisualizado = oculos[indiceParte];
                oculosVisualizado.gameObject.SetActive(true);
                parteVisualizada = oculosVisualizado;
                meshDoQualario.sharedMaterial.SetTexture("_OculosBlendTex", parteVisualizada.texturaAO);
                break;
            }
        }
        // The else belongs to the inner if. Whenever glasses are shown, the current cover's
        // ocultarOculos flag decides their visibility, so choosing a cover can hide or restore the
        // glasses.
        if(oculosVisualizado)
            if (coberturaVisualizada.ocultarOculos)
                oculosVisualizado.gameObject.SetActive(false);
            else
                oculosVisualizado.gameObject.SetActive(true);
        tipoDeParte = tipo;
    }
    
    protected virtual void UsarParte(VisualDoQualario visual){
        Utilidades.SomDeEquipar();
        // Records the part as active for its own type, then saves.
        playerInfo.SetVisualAtivo(visual.codigo, visual.tipo);
        playerInfo.Salvar(false, false);
        AnalyticsHelper.SendEvent(analyticsTag, tipoDeParte.ToString(), "Vestir", visual.nome);
    }
    
    /// <summary>
    /// Adds the part to the acquired list, subtracts its price, reloads the player status and saves
    /// with both flags true.
    /// </summary>
    protected virtual void ComprarParte(VisualDoQualario visual){
        Utilidades.SomDeComprar();
        playerInfo.AddVisualAdquirido(visual.codigo);
        playerInfo.RemoveMoedas(visual.preco);
        playerInfo.GetPlayerStatus().CarregarDados();
        playerInfo.Salvar(true, true);
        AnalyticsHelper.SendEvent(analyticsTag, tipoDeParte.ToString(), "Comprar", visual.nome);
    }

    /// <summary>
    /// Grants the part without taking coins, marks the free claim, and logs it under the same
    /// "Comprar" action as a purchase.
    /// </summary>
    private void PegarItemGratis(VisualDoQualario visual){
            
        playerInfo.AddVisualAdquirido(visual.codigo);
        playerInfo.GetPlayerStatus().CarregarDados();
        playerInfo.PegouGratis();
        playerInfo.Salvar(false, false);
        AnalyticsHelper.SendEvent(analyticsTag, tipoDeParte.ToString(), "Comprar", visual.nome);
    }

    /// <summary>
    /// tweetandoVisual stays true from opening the share page until the item is granted one second
    /// later.
    /// </summary>
    protected virtual IEnumerator TweetarVisual(VisualDoQualario visual) {
        tweetandoVisual = true;
        var tweet = "https://twitter.com/intent/tweet?text="+Textos.GetInstance().GetTextoTwitterAcessorios(visual.nomeTwitter, visual.tipo);

        Application.OpenURL(tweet);
        yield return new WaitForSeconds(1);
        PegarItemGratis(visual);
        tweetandoVisual = false;
    }
    
    public override void Update(){
        if(grupoDasCoberturas)
        {
            grupoDasCoberturas.transform.position = cabecaDoQualario.position;
            grupoDasCoberturas.transform.rotation = cabecaDoQualario.rotation;
        }
        if (grupoDosOculos)
        {
            grupoDosOculos.transform.position = cabecaDoQualario.position;
            grupoDosOculos.transform.rotation = cabecaDoQualario.rotation;
        }
    }

    #region metodos novos

    /// <summary>
    /// Sets the wrap limit for the new category and moves the index to that category's currently
    /// shown part, so browsing resumes from it.
    /// </summary>
    protected virtual void TrocarSelecaoDeParte(TipoDeParteQualario tipo){
        Utilidades.SomDeAlternarBotoes();
        switch(tipo){
            case TipoDeParteQualario.COBERTURA:
            {
                maxIndiceParte = coberturas.Length-1;
                EncontrarIndice(coberturaVisualizada.codigo,coberturas);
                break;
            }
            case TipoDeParteQualario.ROUPA:
            {
                maxIndiceParte = roupas.Length-1;
                EncontrarIndice(roupaVisualizada.codigo,roupas);
                break;
            }
            case TipoDeParteQualario.OCULOS:
            {
                maxIndiceParte = oculos.Length-1;
                EncontrarIndice(oculosVisualizado.codigo,oculos);
                break;
            }
        }
        tipoDeParte = tipo;
    }

    /// <summary>
    /// Searches by code in list order. On a match it sets the index and shows that part through the
    /// part's own type, not through tipoDeParte.
    /// </summary>
    protected virtual void EncontrarIndice(string _cod, VisualDoQualario[] _partes){
        var i = 0;
        foreach(var item in _partes){
            if(item.codigo==_cod){
                indiceParte = i;
                TrocarParte(item.tipo);
                return;
            }
            i++;
        }
        // If the code is not found, it falls back to the first (cheapest) item of that list.
        indiceParte = 0;
        TrocarParte(_partes[0].tipo);
    }

    #endregion
}
