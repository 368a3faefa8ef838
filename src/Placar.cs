/*
 * Pairs a score value with a flag for whether it was a high score. It also keeps a static array of
 * scores that SetPlacarFinal stores by reference and GetPlacarFinal returns as is.
 */
using System;
using UnityEngine;

[Serializable]
public class Placar
{
    private int valor;

    private bool highscore;

    [NonSerialized]
    private static Placar[] placarFinal;

    public Placar( int _v , bool _h )
    {
        valor = _v;
        highscore = _h;
    }

    public virtual int GetValor()
    {
        return valor;
    }

    public virtual bool Highscore()
    {
        return highscore;
    }

    public static void  SetPlacarFinal( Placar[] _p )
    {
        placarFinal = _p;
    }

    public static Placar[] GetPlacarFinal()
    {
        return placarFinal;
    }
}
