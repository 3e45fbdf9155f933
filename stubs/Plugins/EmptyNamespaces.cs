// Stand-ins for namespaces that the scripts import (`using X;`) but never use: the JSON helper
// SimpleJSON and the makers' own Core, Core.Purchaser, Core.CloudBackup, Stores and UnityStore.
// Each holds only an anchor type, so that the namespace exists in the stand-in assembly.
namespace SimpleJSON { internal static class PluginsNamespaceAnchor {} }
namespace Core { internal static class PluginsNamespaceAnchor {} }
namespace Core.Purchaser { internal static class PluginsNamespaceAnchor {} }
namespace Core.CloudBackup { internal static class PluginsNamespaceAnchor {} }
namespace Stores { internal static class PluginsNamespaceAnchor {} }
namespace UnityStore { internal static class PluginsNamespaceAnchor {} }
