// Namespaces of the maker's framework that the game's files import without taking anything
// from them.
namespace PitchTracker
{
}

namespace RenreRia.SystemUtils
{
}

namespace TallenorPlay
{
}

namespace TallenorPalette
{
}

namespace SamDoll
{
}
