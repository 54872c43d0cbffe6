// Stand-in for Boo's runtime (Boo.Lang.Runtime): empty, so that the scripts' using compiles.
namespace Boo.Lang.Runtime
{
	internal static class RuntimeServices {}
}
