/*
 * The two modes a plug-in can be used in: RegistryDef as 0 and Work as 1.
 */
namespace I_HDAPlugin
{
    public enum PluginUse
    {
        RegistryDef = 0,
        Work = 1
    }
}
