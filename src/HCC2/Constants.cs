/*
 * Names of the output window panes the add-in writes to.
 */
namespace ngiobAddin.ISaGRAF
{
    static class Constants
    {
        internal const string MsgWndName = "ngiob Addin";
        internal const string MsgWndNameBuild = "Build";
    }
}
