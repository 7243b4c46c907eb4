// Stand-in for the SimpleJSON, com.ootii.Geometry and sdd libraries (not their code): the code imports these namespaces and uses no type of them.
namespace SimpleJSON { internal static class NamespaceMarker {} }
namespace com.ootii.Geometry { internal static class NamespaceMarker {} }
namespace sdd { internal static class NamespaceMarker {} }
