// Stand-in for the Google Play Games sign-in library: only the namespaces that the game's `using`
// lines name, each with one empty type. Nothing signs in (Social.localUser is never authenticated).
namespace GooglePlayGames
{
    public static class PlayGamesPlatform { }
}

namespace GooglePlayGames.BasicApi
{
    public static class BasicApiStandIn { }
}
