// Stand-in for the runtime library Unity ships for UnityScript code (UnityScript.Lang).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
    // UnityScript's dynamic Array: a list of objects.
    public class Array : IEnumerable
    {
        private readonly List<object> itens = new List<object>();

        public Array() { }
        public Array(IEnumerable valores) { foreach (object v in valores) itens.Add(v); }

        public int length => itens.Count;
        public object this[int i] { get => itens[i]; set => itens[i] = value; }

        public int Push(object valor) { itens.Add(valor); return itens.Count; }

        public object Shift()
        {
            if (itens.Count == 0) return null;
            object v = itens[0];
            itens.RemoveAt(0);
            return v;
        }

        public void Sort(Comparison<object> comparacao) => itens.Sort(comparacao);

        // Copies the items into a typed array (System.Array of element type `tipo`).
        public System.Array ToBuiltin(Type tipo)
        {
            System.Array a = System.Array.CreateInstance(tipo, itens.Count);
            for (int i = 0; i < itens.Count; i++) a.SetValue(itens[i], i);
            return a;
        }

        public IEnumerator GetEnumerator() => itens.GetEnumerator();
    }

    public static class UnityBuiltins
    {
        // Parses the leading integer of the text ("12abc" -> 12); no digits -> 0.
        public static int parseInt(string s)
        {
            if (s == null) return 0;
            s = s.Trim();
            int i = 0;
            if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
            int inicioDigitos = i;
            while (i < s.Length && char.IsDigit(s[i])) i++;
            if (i == inicioDigitos) return 0;
            return int.Parse(s.Substring(0, i), CultureInfo.InvariantCulture);
        }

        // Parses the leading number of the text; no number -> 0.
        public static float parseFloat(string s)
        {
            if (s == null) return 0;
            s = s.Trim();
            for (int n = s.Length; n > 0; n--)
                if (float.TryParse(s.Substring(0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                    return f;
            return 0;
        }
    }
}
