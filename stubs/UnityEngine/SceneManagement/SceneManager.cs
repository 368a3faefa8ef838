// Stand-in for Unity's SceneManager: LoadScene takes effect at the end of the frame (scenes are built by the host).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static string pendente;

        public static void LoadScene(string sceneName) => pendente = sceneName;

        internal static void CargaPendente()
        {
            if (pendente == null) return;
            string nome = pendente;
            pendente = null;
            Hosting.Host.LoadScene(nome);
        }
    }
}
