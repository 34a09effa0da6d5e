// Stand-in for UnityEngine (engine not shipped): namespaces the project imports without using any of their types.
namespace UnityEngine.UI { }
namespace UnityEngine.Events { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.Networking { }
namespace UnityEngine.Video { }
namespace UnityEngine.Assertions { }
