/*
 * Holds one achievement's data as public fields. The social code is stored in and read from the
 * Google Play field only; SetCodigoSocial and GetCodigoSocial never touch codigoGameCenter.
 */
using System;
using UnityEngine;

[Serializable]
public class Conquista
{
    public string  codigo ;

    public string  nome ;

    public string  descricao ;

    public string  tipo ;

    public int  valor ;

    public Texture2D  img ;

    public int  premio ;

    public bool  conquistada ;

    public bool  escondida ;

    private string  codigoGooglePlay = null;

    private string  codigoGameCenter = null;

    public virtual void  SetCodigoSocial( string cs )
    {

        codigoGooglePlay = cs;
    }

    public virtual string  GetCodigoSocial()
    {
        return codigoGooglePlay;
    }
}
