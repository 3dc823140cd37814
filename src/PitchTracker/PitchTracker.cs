// The maker's PitchTracker namespace, imported by SelectFaceModes; nothing from it is called.
namespace PitchTracker
{
}
