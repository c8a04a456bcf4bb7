// The maker's framework: namespace RenreRia.AnimationManagement, which the game imports.
namespace RenreRia.AnimationManagement
{
}
