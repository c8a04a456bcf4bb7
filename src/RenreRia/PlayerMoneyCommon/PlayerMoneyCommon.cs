// The maker's framework: namespace RenreRia.PlayerMoneyCommon, which the game imports.
namespace RenreRia.PlayerMoneyCommon
{
}
