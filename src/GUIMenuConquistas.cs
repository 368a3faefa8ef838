/*
 * Shows the achievements list as a touch-scrolled immediate-mode GUI with fixed 120-pixel rows.
 * Each achievement is drawn in full color if earned, in silver if not earned, or masked if it is
 * hidden and not earned. The menu also has an optional social button and a back action on both the
 * button and the Back input.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIMenuConquistas : MenuConquistas
{
    private GUIRects guiRects;
    private GUISkin guiSkin;
    private Vector2 posicaoDoScroll;
    private float deltaScroll;
    private int hListaConquistas;
    private Textos textos;

    public GUIMenuConquistas(){
        // The Vector3 is converted implicitly to Vector2, starting the list at the top.
        posicaoDoScroll = Vector3.zero;
    }

    public override void Start()
    {
        guiSkin = Resources.Load("Skins/Interface") as GUISkin;
        guiRects = GUIRects.GetInstance();
        // Scroll content height is one 120-pixel row per achievement; for example, 10 achievements
        // give 1200. This is computed once in Start, so the array length is assumed fixed
        // afterwards.
        hListaConquistas = 120*conquistas.Length;
        textos = Textos.GetInstance();
    }      

    public override void  OnEnable()
    {
        base.OnEnable();
        // Each opening resets the scroll to the top and stops any leftover momentum.
        posicaoDoScroll.y = 0;
        deltaScroll = 0;
        AnalyticsHelper.SendScreenView("Menu Conquistas");
    }

    public override void  OnGUI()
    {
        GUI.matrix = guiRects.matrix;
        if (guiSkin)
            GUI.skin = guiSkin;
        
        GUI.BeginGroup(guiRects.grStats);
        
        // An invisible RepeatButton over the list reports a press on every frame it is held, and
        // the first touch's vertical movement is added to the scroll offset.
        if(GUI.RepeatButton(new Rect(162,260,606,950),"", GUIStyle.none)){
            var touch = new Touch();
            if(Input.touchCount>0){
                touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Moved){
                    deltaScroll = touch.deltaPosition.y;
                    posicaoDoScroll.y+=deltaScroll;
                }
            }
        }
        else if(deltaScroll!=0){
            // After release the last drag delta keeps scrolling and shrinks by 5·deltaTime of
            // itself each frame, about 8% per frame at 60 fps, which gives a glide.
            deltaScroll-= deltaScroll*5*Time.deltaTime;
            posicaoDoScroll.y+=deltaScroll;
        }
        
        GUI.Box(guiRects.bgBoxConquistas, "", "boxBgTransparente");
        GUI.Label(guiRects.lbTituloMenus, textos.GetTexto(TextosEnum.CONQUISTAS), "textoGrandeCentro");
        GUI.Label(new Rect(162,256,650,4),"","4x4branco");
        
        #region botao social

        if(SocialHelper.Logado()){
            GUI.BeginGroup(guiRects.btSocial);
            if(GUI.Button(new Rect(0,0,100,100),"","botao")){
                AbrirSocial();
            }
            GUI.Label(new Rect(27,17,41,61),"","btAchievements");
            GUI.EndGroup();
        }
        #endregion

        posicaoDoScroll = GUI.BeginScrollView(new Rect(162,260,654,950),posicaoDoScroll,new Rect(0,0,604,hListaConquistas));
        var i=0;
        foreach(var objConquista in conquistas){
            // Only rows whose bottom edge falls between the scroll offset and offset+1070 are
            // drawn. For example, at offset 300 row 2 (bottom 360) is drawn, row 1 (bottom 240) is
            // skipped and row 11 (bottom 1440) is past 1370.
            if((i*120+120) >= posicaoDoScroll.y && (i*120+120)<=(posicaoDoScroll.y+1070)){
                GUI.BeginGroup(new Rect(0,i*120,614,120));
                if(objConquista.conquistada){
                    GUI.Box(new Rect(0,0,614,120),"","bgFaixaHorizontal");
                    GUI.Label (new Rect (4, 4, 108, 108), objConquista.img, GUIStyle.none);
                    GUI.Label(new Rect(128,8,340,50),textosConquistas.GetNome(objConquista.codigo),"textoNormalEsquerda");
                    GUI.Label(new Rect(128,58,340,64),textosConquistas.GetDescricaoReplace(objConquista.codigo,objConquista.valor),"textoMenorEsquerda");
                    // The "0,0" format adds group separators to the reward, for example 1500
                    // becomes "1,500" in cultures that use commas.
                    GUI.Label(new Rect(490,80,122,30),objConquista.premio.ToString("0,0"),"textoNormalCentro");
                }else{
                    GUI.Box(new Rect(0,0,924,120),"","bgFaixaHorizontalPB");
                    GUI.Label(new Rect(4,4,108,108), "", "iconeConquistaPB");
                    // Hidden achievements that are not yet earned replace the name, description
                    // and reward with placeholder text.
                    if(objConquista.escondida){
                        GUI.Label(new Rect(128,8,340,50),"<color='silver'>"+textos.GetTexto(TextosEnum.DESCONHECIDO)+"</color>","textoNormalEsquerda");
                        GUI.Label(new Rect(128,58,340,64),"<color='silver'>"+textos.GetTexto(TextosEnum.FR003)+"</color>","textoMenorEsquerda");
                        GUI.Label(new Rect(494,80,122,30),"<color='silver'>?????</color>","textoNormalCentro");
                    }else{
                        GUI.Label(new Rect(128,8,340,50),"<color='silver'>"+textosConquistas.GetNome(objConquista.codigo)+"</color>","textoNormalEsquerda");
                        GUI.Label(new Rect(128,58,340,64),"<color='silver'>"+textosConquistas.GetDescricaoReplace(objConquista.codigo,objConquista.valor)+"</color>","textoMenorEsquerda");
                        GUI.Label(new Rect(494,80,122,30),"<color='silver'>"+objConquista.premio.ToString("0,0")+"</color>","textoNormalCentro");
                    }
                }
                GUI.Label(new Rect(526,10,50,50),"","moeda");
                GUI.Label(new Rect(112,56,378,4),"","4x4branco");
                GUI.Label(new Rect(488,0,4,120),"","4x4branco");
                GUI.EndGroup();
            }
            i++;
        }
        GUI.EndScrollView();
        GUI.Label(new Rect(162,1206,650,4),"","4x4branco");
        GUI.EndGroup();

        #region Botao voltar

        GUI.BeginGroup(guiRects.btVoltar);
        if(GUI.Button(new Rect(0,0,109,94),"","botao")){
            Fechar();
        }
        GUI.Label(new Rect(24,24,54,40), "", "setaParaEsquerda");
        GUI.EndGroup();

        #endregion

    }

    public override void  Update()
    {
        // The Back input closes the menu, just like the on-screen back button.
        if(Input.GetButtonDown("Back")){
            Fechar();
        }
    }
}
