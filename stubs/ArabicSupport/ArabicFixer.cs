// Stand-in for ArabicSupport: CheatPanel imports the namespace and calls none of its members, so only
// its class is here, empty.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
    }
}
