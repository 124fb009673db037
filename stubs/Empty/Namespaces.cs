// Stand-in for namespaces the game imports but takes nothing from: the store plug-in (Stores), the string manager
// (String_Manager), VacuumShaders TerrainToMesh, Framework.Managers, Unity's Standard Assets image effects, the iOS
// part of Unity (UnityEngine.iOS) and Unity Ads (UnityEngine.Advertisements). C# sees a namespace only when it holds a
// type, so each holds one internal marker.
namespace Stores { internal static class NamespaceMarker { } }
namespace String_Manager { internal static class NamespaceMarker { } }
namespace VacuumShaders.TerrainToMesh { internal static class NamespaceMarker { } }
namespace Framework.Managers { internal static class NamespaceMarker { } }
namespace UnityStandardAssets.ImageEffects { internal static class NamespaceMarker { } }
namespace UnityEngine.iOS { internal static class NamespaceMarker { } }
namespace UnityEngine.Advertisements { internal static class NamespaceMarker { } }
