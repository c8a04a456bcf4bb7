// The maker's framework: namespace ZenmeNia, which the game imports.
namespace ZenmeNia
{
}
