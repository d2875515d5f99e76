/*
 * Bundles a PhoneCommand with its string argument into one serializable object.
 */
using System;

namespace PhoneControl
{
    [Serializable]
    class PhoneCommandObject
    {
        public PhoneCommand command;
        public string arg;

        public PhoneCommandObject(PhoneCommand cmd, string a)
        {
            command = cmd;
            arg = a;
        }
    }
}
