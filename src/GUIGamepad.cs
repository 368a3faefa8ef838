/*
 * Tracks which button in a list of named buttons is selected for gamepad or keyboard navigation,
 * in static state shared by every caller. SetArrayBotoesDisponiveis installs the list, the input
 * methods step the index on each axis press, and GetBotaoAtivo returns the selected name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIGamepad : MonoBehaviour
{
    [NonSerialized]
    private static int indiceArrayBotoes;

    [NonSerialized]
    private static string btAtivo;

    [NonSerialized]
    private static string[] arrayBotoesDisponiveis;

    public static void  SetArrayBotoesDisponiveis( UnityScript.Lang.Array a )
    {
        // An index past the new list's end restarts at 0, so index 3 with a two-button list
        // becomes 0. An empty list also resets the index but keeps the previous array and active
        // button.
        if (indiceArrayBotoes > a.length - 1) ZerarIndice();
        if (a.length > 0)
        {
            arrayBotoesDisponiveis = (string[]) a.ToBuiltin(typeof(string));
            btAtivo = arrayBotoesDisponiveis[indiceArrayBotoes];
        }
    }

    public static void  ZerarIndice()
    {
        indiceArrayBotoes = 0;
    }

    public static int  GetIndice()
    {
        return indiceArrayBotoes;
    }

    public static void  SetIndice( int vl )
    {
        indiceArrayBotoes = vl;
    }

    public static void  AlternarBotaoAtivo( int sentido )
    {
        // Steps wrap around: with three buttons, index 2 plus one becomes 0 and index 0 minus one
        // becomes 2. A zero direction keeps the index and only refreshes btAtivo.
        if (sentido > 0)
        {
            indiceArrayBotoes ++;
            if (indiceArrayBotoes > arrayBotoesDisponiveis.Length - 1) indiceArrayBotoes = 0;
        } else
        {
            if (sentido < 0)
            {
                indiceArrayBotoes -- ;
                if (indiceArrayBotoes < 0) indiceArrayBotoes = arrayBotoesDisponiveis.Length - 1;
            }
        }
        btAtivo = arrayBotoesDisponiveis[indiceArrayBotoes];
    }

    public static string  GetBotaoAtivo()
    {
        return btAtivo;
    }

    public static void  GetVerticalInput()
    {
        // GetButtonDown is true only in the frame the press starts, so holding the stick moves one
        // step. Up (positive axis) selects the previous button and down selects the next.
        if (Input.GetButtonDown("Vertical"))
        {
            if (Input.GetAxis("Vertical") > 0)
            {
                AlternarBotaoAtivo(- 1);
            }

            if (Input.GetAxis("Vertical") < 0)
            {
                AlternarBotaoAtivo(1);
            }
        }
    }

    public static void  GetInputs()
    {
        if (Input.GetButtonDown("Horizontal"))
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                AlternarBotaoAtivo(1);
            }

            if (Input.GetAxis("Horizontal") < 0)
            {
                AlternarBotaoAtivo(- 1);
            }
        }

        if (Input.GetButtonDown("Vertical"))
        {
            if (Input.GetAxis("Vertical") > 0)
            {
                AlternarBotaoAtivo(- 1);
            }

            if (Input.GetAxis("Vertical") < 0)
            {
                AlternarBotaoAtivo(1);
            }
        }
    }
}
