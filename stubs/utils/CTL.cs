// STAND-IN for the card transport library (the managed wrapper of okctlayer.dll, namespaces
// CTL and CTLLayer). Only the type names that utils' interfaces and delegates mention; nothing
// in the suite calls the transport, so the types are bare.

namespace CTL
{
    public class Response { }
    public class Card { }
    public enum Protocol { }
    public enum DisconnectMode { }
    public enum ConnectionMode { }
    public enum Event { }
}

namespace CTLLayer
{
    public enum CardState { }
}

namespace cz.ralnoria.telvator.utils
{
    public static class CTLLayerNative
    {
        public enum ErrorCode : uint { }
    }
}
