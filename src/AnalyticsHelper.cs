/*
 * Forwards screen views and events to a GoogleAnalyticsV4 component assigned in the inspector.
 * Awake records the scene instance, and Setup must then copy its analytics into a static field.
 * Until Setup succeeds, both send methods do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class AnalyticsHelper : MonoBehaviour
{
    [NonSerialized]
    private static AnalyticsHelper instance;

    public GoogleAnalyticsV4 analytics;

    [NonSerialized]
    private static GoogleAnalyticsV4 googleAnalytics;

    [NonSerialized]
    private static bool setupOk;

    public virtual void  Awake()
    {
        instance = this;
    }

    public static void  Setup()
    {
        // Once set, later calls return at once; a failed attempt leaves setupOk false, so Setup
        // can be tried again.
        if (setupOk)
        return;
        
        if (instance.analytics)
        {
            googleAnalytics = instance.analytics;
            setupOk = true;
        } else
        {
            Debug.Log ("analytics vazil");
        }
    }

    public static void  SendScreenView( string nomeDaTela )
    {
        if (setupOk)
        googleAnalytics.LogScreen(nomeDaTela);
    }

    public static void  SendEvent( string nomeDaTela, string categoria, string acao, string nome )
    {
        if (setupOk)
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(categoria).SetEventAction(acao).SetEventLabel(nome));
    }
}
