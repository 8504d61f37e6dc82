// Stand-in for the cutscene timeline library: the cutscene player.
using System;
using System.Linq;
using UnityEngine;

namespace CinemaDirector
{
    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    public class CutsceneEventArgs : EventArgs
    {
    }

    public class Cutscene : MonoBehaviour
    {
        public float Duration;
        public event CutsceneHandler CutsceneFinished;
        private TimelineItem[] items;
        private int[] state;
        private float time;
        private bool playing;

        public void Optimize()
        {
            items = GetComponentsInChildren<TimelineItem>().OrderBy(i => i.firetime).ToArray();
        }

        public void Play()
        {
            Optimize();
            state = new int[items.Length];
            time = 0;
            playing = true;
        }

        public void Skip()
        {
            if (playing)
                Step(Duration, 0, true);
        }

        private void Update()
        {
            if (playing)
                Step(time + Time.deltaTime, Time.deltaTime, false);
        }

        private void Step(float t, float dt, bool skip)
        {
            time = t;
            bool end = skip || time >= Duration;
            for (int i = 0; i < items.Length && playing; i++)
            {
                TimelineItem it = items[i];
                if (state[i] == 2 || (!end && it.firetime > time))
                    continue;
                CinemaActorAction a = it as CinemaActorAction;
                CinemaGlobalAction g = it as CinemaGlobalAction;
                bool started = state[i] == 1;
                state[i] = a == null && g == null ? 2 : 1;
                if (it is CinemaActorEvent ae)
                    ae.Trigger(ae.actor);
                else if (it is CinemaGlobalEvent ge)
                    ge.Trigger();
                else if (!started && a != null)
                    a.Trigger(a.actor);
                else if (!started)
                    g.Trigger();
                if (state[i] != 1)
                    continue;
                if (end || time >= it.firetime + (a != null ? a.Duration : g.Duration))
                {
                    state[i] = 2;
                    if (a != null)
                        a.End(a.actor);
                    else
                        g.End();
                }
                else if (started && a != null)
                    a.UpdateTime(a.actor, time - it.firetime, dt);
            }
            if (end && playing)
            {
                playing = false;
                if (CutsceneFinished != null)
                    CutsceneFinished(this, new CutsceneEventArgs());
            }
        }
    }
}
