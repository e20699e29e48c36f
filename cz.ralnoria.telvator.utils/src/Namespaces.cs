// Namespaces that the programs import and that hold nothing else yet. A namespace exists for
// another assembly only through a public type in it, so each holds one empty class.

namespace cz.ralnoria.telvator.utils.log
{
    /// <summary>Logging of the suite.</summary>
    public static class NamespaceDoc { }
}

namespace cz.ralnoria.telvator.utils.pcsc
{
    /// <summary>PC/SC helpers.</summary>
    public static class NamespaceDoc { }
}

namespace cz.ralnoria.telvator.utils.card.helpers
{
    /// <summary>Helpers of the card dialogs.</summary>
    public static class NamespaceDoc { }
}

namespace cz.ralnoria.telvator.utils.gui.commonres
{
    /// <summary>Resources shared by the forms.</summary>
    public static class NamespaceDoc { }
}

namespace cz.ralnoria.util.Localization
{
    /// <summary>Localisation helpers.</summary>
    public static class NamespaceDoc { }
}
