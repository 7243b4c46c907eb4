// Scene 1, the run's entities: pools and their prefabs (coins, obstacles, guards, boost boxes, shield tokens), entity groups.
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static void BuildEntities()
        {
        }
    }
}
