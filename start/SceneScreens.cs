// Scene 1, the screens: application states, home, settings, popups, pause, quests, game over.
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static void BuildScreens()
        {
        }
    }
}
