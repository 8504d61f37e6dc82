// Stand-in for the cutscene timeline library: item attribute and enums.
using System;

namespace CinemaDirector
{
    public enum CutsceneItemGenre { ActorItem, GlobalItem }

    public enum RevertMode { Revert, Finalize }

    [AttributeUsage(AttributeTargets.Class)]
    public class CutsceneItemAttribute : Attribute
    {
        public CutsceneItemAttribute(string category, string label, CutsceneItemGenre genre)
        {
        }
    }
}
