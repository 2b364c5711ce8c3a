// The game's own namespaces named by usings, of which nothing is used.
namespace HoG.Animation
{
}

namespace HOA.Helpers
{
}

namespace HOA.UI
{
}
