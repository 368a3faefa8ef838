// Stand-in for Unity's Debug: log lines go to Host.Log (and the console's error stream for errors).
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Hosting.Host.Registrar(message?.ToString() ?? "Null");
        public static void LogError(object message)
        {
            Hosting.Host.Registrar("Error: " + message);
            System.Console.Error.WriteLine("Error: " + message);
        }
    }
}
