// The maker's framework: namespace RenreRia.DataConfig, which the game imports.
namespace RenreRia.DataConfig
{
}
