// The maker's framework: namespace ZenmeNiaAdsSdkForUnity, which the game imports.
namespace ZenmeNiaAdsSdkForUnity
{
}
