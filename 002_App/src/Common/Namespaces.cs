// Namespaces that the item files name in using directives; the code that used them is not part of
// the sources and nothing in the present code resolves to them.
namespace ISupport
{
}

namespace ISolo
{
}

namespace IController
{
}

namespace IErrorReporter
{
}

namespace ReservedVLIWExports
{
}
