// The maker's framework: namespace TallenorInterfaces.Function, which the game imports.
namespace TallenorInterfaces.Function
{
}
