// Scene 1, the leaderboard: friends' tournament ranking, its login button and friend rows.
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The leaderboard, where the game over ends; its message center slides with its own tween.</summary>
        static void BuildLeaderboard(MenuInterfaceManager menus, Transform root)
        {
            MLeaderboard leaderboard = Make<MLeaderboard>("MLeaderboard", root);
            GameObject messages = Make("interfaceMessageCenter", leaderboard.transform);
            messages.AddComponent<TweenPosition>().enabled = false;
            leaderboard.interfaceMessageCenter = messages.AddComponent<MLeaderboardMessageCenter>();
            // The top bar: its game-center button shows the current hero's leaderboard.
            leaderboard.interfaceCommon = Make<MLeaderboardCommon>("interfaceCommon", leaderboard.transform);
            UiButton("ButtonGameCenter", leaderboard.interfaceCommon.transform, leaderboard.interfaceCommon, "onGameCenterButtonClicked");
            MLeaderboardRanking ranking = leaderboard.interfaceRanking = Make<MLeaderboardRanking>("interfaceRanking", leaderboard.transform);
            UiButton("ButtonFacebookLogin", ranking.transform, ranking, "onFacebookLoginClicked");
            // A friend row: a radio button of the friend table; a click opens its description.
            MLeaderboardFriendRow row = Make<MLeaderboardFriendRow>("FriendRow");
            row.gameObject.AddComponent<UICheckboxCustom>();
            row.gameObject.AddComponent<BoxCollider>();
            Set(ranking, "m_friendRowPrefab", Host.MakePrefab(row.gameObject).transform);
            menus.menuInterfaceLeaderboard = leaderboard;
        }
    }
}
