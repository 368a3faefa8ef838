/*
 * Holds the player's settings in one lazily created shared instance. The audio and economy-mode
 * setters apply their effect to the engine at once, while the EmInt getters turn each flag into 0
 * or 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Opcoes
{
    [NonSerialized]
    private static Opcoes opcoes;

    private bool vibrar; //Vibração

    private bool audio;

    private Idioma idioma; //Idioma

    private bool dicas; //Dicas

    private bool modoEconomico; //indica o modo econômico de desempenho

    private bool social;

    public Opcoes( bool v , bool a , Idioma i , bool d , bool m ,bool g)
    {
        // Assigning the field directly avoids SetVibrar, which would make the device vibrate
        // whenever the value is true.
        vibrar = v;
        SetAudio(a);
        SetIdioma(i);
        SetDicas(d);
        SetModoEconomico(m);
        SetSocial(g);
    }

    public static Opcoes GetOpcoes()
    {
        if (opcoes == null)
        {
            // Defaults when none was set: vibration, audio and hints on, English, and economy mode
            // and social off.
            opcoes = new Opcoes(true, true, Idioma.ENGLISH, true, false, false);
        }
        return opcoes;
    }

    public static void  SetOpcoes( Opcoes o )
    {
        opcoes = o;
    }

	public virtual void SetModoEconomico(bool vl)
	{
		modoEconomico = vl;
		// Only Android and iOS get a frame-rate cap: 30 in economy mode and 60 otherwise. On other
		// platforms only the field changes.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (modoEconomico)
			{
				Application.targetFrameRate = 30;
			}
			else
			{
				Application.targetFrameRate = 60;
			}
		}
	}

	public virtual void SetVibrar(bool vl)
	{
		vibrar = vl;
		// Turning vibration on also vibrates the device once.
		if (vibrar)   Handheld.Vibrate();
	}

	public virtual void SetAudio(bool vl)
	{
		audio = vl;
		// Volume is 1 when on and 0 when off, and the listener is also paused when off.
		AudioListener.volume = Utilidades.BooleanToInt(vl); 
		if (!vl)
		{
			AudioListener.pause = true;
		}
		else
		{
			AudioListener.pause = false;
		}
	}

	public virtual void SetIdioma(Idioma vl)
	{
		idioma = vl;
	}

	public virtual void SetDicas(bool vl)
	{
		dicas = vl;
	}

	public virtual void SetSocial(bool vl)
	{
		social = vl;
	}

	public virtual int GetAudioEmInt()
	{
		if (!audio)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	public virtual bool GetAudio()
	{
		return audio;
	}

	public virtual int GetDicasEmInt()
	{
		if (!dicas)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	public virtual bool GetDicas()
	{
		return dicas;
	}

	public virtual int GetVibrarEmInt()
	{
		if (!vibrar)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	public virtual bool GetVibrar()
	{
		return vibrar;
	}

	public virtual int GetModoEconomicoEmInt()
	{
		if (!modoEconomico)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	public virtual bool GetModoEconomico()
	{
		return modoEconomico;
	}
	
	public virtual Idioma GetIdioma()
	{
		return idioma;
	}

	public virtual int GetSocialEmInt()
	{
		if (!social)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	public virtual bool GetSocial()
	{
		return social;
	}
}
