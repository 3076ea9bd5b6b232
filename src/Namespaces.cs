// Namespaces that two files import and that hold none of the game's types.
namespace ExtendFunction
{
}

namespace AssemblyCSharp
{
}
