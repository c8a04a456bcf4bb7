// The maker's framework: namespace TallenorStyle.Component.TallenorPanel, which the game imports.
namespace TallenorStyle.Component.TallenorPanel
{
}
