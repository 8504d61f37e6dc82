// Stand-in for the cutscene timeline library: timeline items.
using UnityEngine;

namespace CinemaDirector
{
    public abstract class TimelineItem : MonoBehaviour
    {
        public float firetime;
    }

    public abstract class CinemaActorEvent : TimelineItem
    {
        public GameObject actor;

        public abstract void Trigger(GameObject actor);

        public virtual void Reverse(GameObject actor)
        {
        }
    }

    public abstract class CinemaActorAction : TimelineItem
    {
        public GameObject actor;
        public float Duration;

        public abstract void Trigger(GameObject actor);

        public abstract void End(GameObject actor);

        public virtual void UpdateTime(GameObject actor, float time, float deltaTime)
        {
        }

        public virtual void SetTime(GameObject actor, float time, float deltaTime)
        {
        }
    }

    public abstract class CinemaGlobalEvent : TimelineItem
    {
        public abstract void Trigger();
    }

    public abstract class CinemaGlobalAction : TimelineItem
    {
        public float Duration;

        public abstract void Trigger();

        public abstract void End();
    }
}
