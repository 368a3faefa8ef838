// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready; a shown ad plays for 2 s of frames
// (120 host frames, whatever the time scale) and then reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private const int QuadrosDoAnuncio = 120;
        private static int quadrosRestantes;
        private static ShowOptions opcoesAtuais;

        public static bool isShowing => quadrosRestantes > 0;

        public static bool IsReady(string placementId) => !isShowing;

        public static void Show(string placementId, ShowOptions options)
        {
            if (isShowing) { options?.resultCallback?.Invoke(ShowResult.Failed); return; }
            opcoesAtuais = options;
            quadrosRestantes = QuadrosDoAnuncio;
        }

        // Called once per host frame (from Input.BeginFrame).
        internal static void AvancarQuadro()
        {
            if (quadrosRestantes == 0 || --quadrosRestantes > 0) return;
            ShowOptions o = opcoesAtuais;
            opcoesAtuais = null;
            o?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
