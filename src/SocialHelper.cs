/*
 * Maps each PlacaresSociais value to a leaderboard ID and forwards status queries to
 * PlataformasSociais.
 */
using System;
using UnityEngine;

[Serializable]
public class SocialHelper : MonoBehaviour
{
    [NonSerialized]
    private static string[] placares;

    public static string  GetCodigoPlacar( PlacaresSociais tipo )
    {
        if (placares == null)
        {
            placares = new string[4];
            placares[0] = "YOUR_LEADERBOARD_ID_0";
            placares[1] = "YOUR_LEADERBOARD_ID_1";
            placares[2] = "YOUR_LEADERBOARD_ID_2";
            placares[3] = "YOUR_LEADERBOARD_ID_3";
        }

        // The enum is cast straight to an index, so only values 0 to 3 are valid; anything else
        // throws IndexOutOfRangeException.
        return placares[(int) tipo];
    }

    public static bool Trabalhando()
    {
        return PlataformasSociais.Trabalhando();
    }

    public static bool Logado()
    {
        return PlataformasSociais.Logado();
    }
}
