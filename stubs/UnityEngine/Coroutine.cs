// Stand-in for Unity's coroutines (Coroutine, YieldInstruction, WaitForSeconds): run to the first yield at once;
// null resumes next frame, WaitForSeconds after scaled seconds, a Coroutine/IEnumerator after it ends.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float segundos;
        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> ativas = new List<Coroutine>();

        readonly MonoBehaviour dono;
        readonly IEnumerator rotina;
        internal bool terminou;
        float esperarAte = float.NegativeInfinity;
        Coroutine esperando;
        int quadroDoPasso;

        Coroutine(MonoBehaviour dono, IEnumerator rotina) { this.dono = dono; this.rotina = rotina; }

        internal static Coroutine Iniciar(MonoBehaviour dono, IEnumerator rotina)
        {
            var c = new Coroutine(dono, rotina);
            if (!dono.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + dono.name + "' is inactive!");
                c.terminou = true;
                return c;
            }
            ativas.Add(c);
            c.Passo();
            return c;
        }

        void Passo()
        {
            quadroDoPasso = Time.frameCount;
            esperando = null;
            esperarAte = float.NegativeInfinity;
            bool continua;
            try { continua = rotina.MoveNext(); }
            catch (System.Exception e) { Motor.Excecao(e); continua = false; }
            if (!continua)
            {
                terminou = true;
                // Whoever waits on this coroutine resumes in the same frame, as in Unity.
                foreach (Coroutine c in ativas.ToArray())
                    if (c.esperando == this && c.Viva) c.Passo();
                return;
            }
            switch (rotina.Current)
            {
                case WaitForSeconds w: esperarAte = Time.time + w.segundos; break;
                case Coroutine c: esperando = c; break;
                case IEnumerator e: esperando = Iniciar(dono, e); break;
            }
        }

        bool Viva => !terminou && !dono.destroyed && dono.gameObject.activeInHierarchy;

        internal static void PararTodas(MonoBehaviour dono)
        {
            foreach (Coroutine c in ativas) if (c.dono == dono) c.terminou = true;
        }

        /// <summary>Frame step: resumes every coroutine whose wait is over (not those stepped this frame).</summary>
        internal static void Retomar()
        {
            foreach (Coroutine c in ativas.ToArray())
            {
                if (!c.Viva) { c.terminou = true; continue; }
                if (c.quadroDoPasso == Time.frameCount) continue;
                if (c.esperando != null && !c.esperando.terminou) continue;
                if (Time.time < c.esperarAte) continue;
                c.Passo();
            }
            ativas.RemoveAll(c => c.terminou || !c.Viva);
        }
    }
}
