// Stand-in for Unity's Time: fixed frames of 1/60 s scaled by timeScale; physics steps of 0.02 s.
namespace UnityEngine
{
    public static class Time
    {
        const float quadro = 1f / 60f;
        internal static bool emFixo;
        static float _deltaTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => emFixo ? fixedDeltaTime : _deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void AvancarQuadro()
        {
            frameCount++;
            _deltaTime = quadro * timeScale;
            time += _deltaTime;
        }
    }
}
