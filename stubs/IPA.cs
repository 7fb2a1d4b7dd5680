// Stand-in for IPA, the game's plugin loader: the plugin interface that it calls and the list of
// loaded plugins.
using System.Collections.Generic;
using IllusionPlugin;

namespace IllusionPlugin
{
    public interface IPlugin
    {
        string Name { get; }

        void OnApplicationStart();

        void OnUpdate();

        void OnApplicationQuit();
    }
}

namespace IllusionInjector
{
    public static class PluginManager
    {
        public static List<IPlugin> Plugins { get; } = new List<IPlugin>();
    }
}
