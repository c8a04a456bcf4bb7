// The maker's framework: namespace CocoDefines, which the game imports.
namespace CocoDefines
{
}
