// The maker's framework: namespace RenreRia.MakeupSalon, which the game imports.
namespace RenreRia.MakeupSalon
{
}
