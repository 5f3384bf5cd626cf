// Stand-in for SimpleJSON: AnalyticsController imports the namespace and calls none of its members, so
// only its base class is here, empty.
namespace SimpleJSON
{
    public abstract class JSONNode
    {
    }
}
