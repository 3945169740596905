// Stand-in for the taptic plug-in (TapticPlugin), a device: an impact is printed.
using System;
using UnityEngine;

namespace TapticPlugin
{
    public enum ImpactFeedback { Light, Medium, Heavy }

    public static class TapticManager
    {
        public static bool IsSupport() => Application.platform == RuntimePlatform.IPhonePlayer;

        public static void Impact(ImpactFeedback feedback) => Console.WriteLine("Taptic: " + feedback + " impact");
    }
}
