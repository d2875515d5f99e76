/*
 * Defines a callback type that receives a client address and application info, returning an
 * integer.
 */
using SYNEVELCommon;

namespace SYNEVEL{
    public delegate int SYNEVELOnApplicationStarted(
        SYNEVELClientAddress a_Client,
        SYNEVELApplicationInfo a_sAppName
    );
}
