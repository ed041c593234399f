// Stands in for the MoreGamers analytics service: hits are printed and kept.
using System.Collections.Generic;
using UnityEngine;

namespace MoreGamers
{
    public class Analytics
    {
        public static Analytics gua = new Analytics();

        // Stand-in only: every hit sent, as printed.
        public static readonly List<string> Hits = new List<string>();

        static Analytics()
        {
            Engine.OnReset += Hits.Clear;
        }

        public void sendEventHit(string category, string action, string label = null, long value = -1)
        {
            Hit("Analytics event: " + category + " | " + action + " | " + label + " | " + value);
        }

        public void sendAppScreenHit(string screen)
        {
            Hit("Analytics screen: " + screen);
        }

        void Hit(string line)
        {
            Hits.Add(line);
            Engine.Output(line);
        }
    }
}
