// Replaces Prime31's P31RestKit: the game only writes `using P31RestKit;` and uses nothing from it,
// so the namespace has to exist and nothing more.
namespace P31RestKit
{
	internal static class Placeholder
	{
	}
}
