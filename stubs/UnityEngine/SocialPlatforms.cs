// Stand-in for Unity's UnityEngine.SocialPlatforms namespace (the game imports it; the sign-in and
// leaderboards go through the PlataformasSociais plugin stand-in).
namespace UnityEngine.SocialPlatforms
{
    public enum UserScope { Global, FriendsOnly }
}
