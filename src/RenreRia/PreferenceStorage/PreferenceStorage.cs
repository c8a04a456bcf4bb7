// The maker's framework: namespace RenreRia.PreferenceStorage, which the game imports.
namespace RenreRia.PreferenceStorage
{
}
