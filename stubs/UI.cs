// A stand-in for Unity's UI Slider and TextMeshPro's validator base class, as far as the game's scripts call them.
using System;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float current;
        public float minValue, maxValue = 1;

        // Kept within minValue..maxValue.
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }
}

namespace TMPro
{
    public abstract class TMP_InputValidator : UnityEngine.ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
