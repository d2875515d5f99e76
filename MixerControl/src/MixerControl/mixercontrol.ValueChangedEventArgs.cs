/*
 * Event data pairing a value's name with its new float, set once in the constructor.
 */
using MixerControl;
using System;

namespace MixerControl
{
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(string name, float value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name;

        public float Value;
    }
}
