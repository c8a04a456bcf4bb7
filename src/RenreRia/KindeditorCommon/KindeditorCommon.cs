// The maker's framework: namespace RenreRia.KindeditorCommon, which the game imports.
namespace RenreRia.KindeditorCommon
{
}
