// Stand-in for UnityToolbag: the scripts only name its namespace in a using directive.
namespace UnityToolbag { }
