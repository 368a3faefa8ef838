/*
 * Shop variant used during play. While it is open, the game is paused and both MenuInGame and the
 * shop button are disabled; Fechar undoes this.
 */
using System;
using UnityEngine.UI;

[Serializable]
public class GUILojaInGame : GUILoja
{
    public override void SetBotaoLoja(Button bt)
    {
        botaoLoja = bt;
    }

    public override void SetMenuInGame(MenuInGame m)
    {
        menuInGame = m;
    }

    public override void OnEnable()
    {
        // Set before base.OnEnable, so the screen view carries this tag.
        tagAnalytics = "Loja In Game"; 

        base.OnEnable();

        if(botaoLoja)
            botaoLoja.interactable = false;

        PausarJogo();
    }

    public override void Start()
    {
        base.Start();

        usarGUIAntigo = false;

        if(botaoLoja)
            botaoLoja.interactable = false;

        PausarJogo();
    }

    public override void PausarJogo()
    {
        if(menuInGame)
        {
            // Toggles only when the game is not already paused, so opening the shop while paused
            // keeps the game paused.
            if(!MenuInGame.Pausado())
                menuInGame.PauseToggle();
                
            menuInGame.enabled = false;
        }
    }

    public override void Fechar()
    {
        // Without a menuInGame, Fechar does nothing and the shop stays enabled.
        if(menuInGame)
        {
            menuInGame.enabled = true;
            menuInGame.PauseToggle();

            if(botaoLoja)
                botaoLoja.interactable = true;

            enabled = false;
        }
    }
}
