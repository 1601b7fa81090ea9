/*
 * Two debug levels, Error and Info; ERROR and DEBUG_STATEMENT are aliases for them.
 */
namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public enum DebugTypes { Error, Info, ERROR = Error, DEBUG_STATEMENT = Info }
}
