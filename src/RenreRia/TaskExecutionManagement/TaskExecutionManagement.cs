// The maker's framework: namespace RenreRia.TaskExecutionManagement, which the game imports.
namespace RenreRia.TaskExecutionManagement
{
}
