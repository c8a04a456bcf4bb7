// The maker's framework: namespace RenreRia.Common, which the game imports.
namespace RenreRia.Common
{
}
