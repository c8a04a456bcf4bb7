// The maker's shared helpers; the classes of this namespace are declared in this folder.
namespace RenreRia.GlobalCommon
{
}
