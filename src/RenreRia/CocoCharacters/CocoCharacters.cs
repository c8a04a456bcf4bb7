// The maker's framework: namespace CocoCharacters, which the game imports.
namespace CocoCharacters
{
}
