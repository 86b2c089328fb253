// Stand-in for the namespaces of Unity assets that the scripts open with `using` and call nothing from.
namespace SmartVR.BuildSystem { }
namespace ixvorix.art { }
namespace ixvorix.unity { }
namespace DanielLochner.Assets.SimpleZoom { }
namespace SA.Common.Animation { }
namespace Common.Tools { }
namespace Logic { }
