// Stand-in for namespaces that the scripts import but take no type from: SimpleJSON (a JSON
// library), UnityEngine.SceneManagement (Unity's scene API), VELVADOR, and Unibill and
// Unibill.Impl (the billing plug-in, whose types used here are global). Compiled into the
// scripts' assembly, since an empty namespace is not seen across assemblies.
namespace SimpleJSON {}
namespace UnityEngine.SceneManagement {}
namespace VELVADOR {}
namespace Unibill {}
namespace Unibill.Impl {}
