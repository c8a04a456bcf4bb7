// The maker's framework: namespace TallenorPlay, which the game imports.
namespace TallenorPlay
{
}
