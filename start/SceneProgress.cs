// Scene 1, progress: quests, achievements, statistics, XP.
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static void BuildProgress()
        {
        }
    }
}
