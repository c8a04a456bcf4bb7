// The maker's framework: namespace RenreRia.BackEvent, which the game imports.
namespace RenreRia.BackEvent
{
}
