// Scene 1, the leaderboard: friends' tournament ranking, its login button and friend rows, the invite panel (friends
// who don't play, or the share popup) and the message center (received gifts).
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
            MLeaderboardMessageCenter messageCenter = leaderboard.interfaceMessageCenter = messages.AddComponent<MLeaderboardMessageCenter>();
            // A received gift: Accept deletes its request and gives the gift.
            MLeaderboardMessageRow message = Make<MLeaderboardMessageRow>("MessageRow");
            Set(message, "m_buttonAccept", UiImageButton("ButtonAccept", message.transform, message, "onAcceptButtonClicked"));
            Set(messageCenter, "m_messageRowPrefab", Host.MakePrefab(message.gameObject).transform);
            MLeaderboardCommon common = leaderboard.interfaceCommon = Make<MLeaderboardCommon>("interfaceCommon", leaderboard.transform);
            // The top bar: its game-center button shows the current hero's leaderboard.
            UiButton("ButtonGameCenter", common.transform, common, "onGameCenterButtonClicked");
            UiButton("ButtonInviteFriends", common.transform, common, "onInviteFriendsButtonClicked");
            UiButton("ButtonMessageCenter", common.transform, common, "onMessageCenterButtonClicked");
            MLeaderboardRanking ranking = leaderboard.interfaceRanking = Make<MLeaderboardRanking>("interfaceRanking", leaderboard.transform);
            UiButton("ButtonFacebookLogin", ranking.transform, ranking, "onFacebookLoginClicked");
            // A friend row: a radio button of the friend table; a click opens its description; a player gets a gift,
            // a friend who doesn't play an invitation.
            MLeaderboardFriendRow row = Make<MLeaderboardFriendRow>("FriendRow");
            row.gameObject.AddComponent<UICheckboxCustom>();
            row.gameObject.AddComponent<BoxCollider>();
            UIImageButtonCustom gift = UiImageButton("ButtonSendGift", row.transform, row, "onSendGiftButtonPressed");
            Set(row, "m_buttonSendGift", gift.transform);
            Set(row, "m_imageButtonSendGift", gift);
            Set(row, "m_buttonInviteFriend", UiButton("ButtonInviteFriend", row.transform, row, "onInviteFriendButtonPressed").transform);
            Set(ranking, "m_friendRowPrefab", Host.MakePrefab(row.gameObject).transform);
            BuildInviteFriends(leaderboard.interfaceInviteFriends = Make<MLeaderboardInviteFriends>("interfaceInviteFriends", leaderboard.transform));
            menus.menuInterfaceLeaderboard = leaderboard;
        }

        /// <summary>The friends who don't play, a page at a time under their initials, and the share popup.</summary>
        static void BuildInviteFriends(MLeaderboardInviteFriends invite)
        {
            Transform t = invite.transform;
            UiButton("ButtonBack", t, invite, "onBackButtonClicked");
            TweenPosition share = UiTween("SharePopup", t, Vector3.zero, null, null);
            Set(invite, "m_tweenPositionShare", share);
            Set(invite, "m_closeImageButton", UiImageButton("ButtonClose", share.transform, invite, "onCloseButtonClicked"));
            foreach (string kind in new[] { "Mail", "SMS", "Twitter" })
                UiButton("ButtonShare" + kind, share.transform, invite, "onShare" + kind + "ButtonClicked");
            MLeaderboardInviteFriendRow row = Make<MLeaderboardInviteFriendRow>("InviteFriendRow");
            UiButton("ButtonInvite", row.transform, row, "onInviteFriendClicked");
            Set(invite, "m_inviteFriendRowPrefab", Host.MakePrefab(row.gameObject).transform);
            Set(invite, "m_inviteFriendAlphabeticalRowPrefab", Host.MakePrefab(Make<MLeaderboardInviteFriendAlphabeticalRow>("InviteFriendLetter").gameObject).transform);
            // Previous and next: their messages go to the panel the button is added under.
            MLeaderboardNavigationButton navigation = Make<MLeaderboardNavigationButton>("NavigationButton");
            navigation.buttonPrevious = UiImageButton("ButtonPrevious", navigation.transform, null, "onPreviousButtonClicked");
            navigation.buttonNext = UiImageButton("ButtonNext", navigation.transform, null, "onNextButtonClicked");
            Set(invite, "m_inviteFriendNavigationButtonPrefab", Host.MakePrefab(navigation.gameObject).transform);
        }
    }
}
