/*
 * Runs timers from the one TimeHelper instance, which CreateTimerTask makes on first use when the
 * scene has none. On each frame while isPaused is false, Update advances every registered task by
 * Time.deltaTime. A task fires onCompleted once elapsed reaches seconds, then wraps if it loops or
 * stays completed. Tasks are never removed from the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GalneLor.Patterns;

namespace GalneLor.Helpers
{
/// <summary>
/// Timers that advance with frame time, except while paused.
/// </summary>
public class TimeHelper : LazySingleton<TimeHelper>
{
    public class TimerTask
    {
        public float seconds;
        public bool loop;
        public Action onCompleted;
        public float elapsed;

        public bool Completed { get; private set; }
        public bool Stopped { get; set; }

        /// <summary>
        /// Re-arms the task from zero.
        /// </summary>
        public void Reset()
        {
            elapsed = 0f;
            Completed = false;
            Stopped = false;
        }

        internal void Advance(float deltaTime)
        {
            if (Completed || Stopped)
            {
                return;
            }
            elapsed += deltaTime;
            if (elapsed >= seconds)
            {
                if (loop)
                {
                    // Wrapping keeps the overshoot: with seconds 1, elapsed 0.98 plus a 0.05 frame
                    // leaves 0.03. A frame longer than seconds still fires only once.
                    elapsed -= seconds;
                }
                else
                {
                    Completed = true;
                }
                if (onCompleted != null)
                {
                    onCompleted();
                }
            }
        }
    }

    public static bool isPaused;

    private readonly List<TimerTask> _tasks = new List<TimerTask>();

    public static TimerTask CreateTimerTask(float seconds, bool loop, Action onCompleted)
    {
        TimerTask task = new TimerTask { seconds = seconds, loop = loop, onCompleted = onCompleted };
        Instance._tasks.Add(task);
        return task;
    }

    void Update()
    {
        if (!isPaused)
        {
            // ToArray copies the list, so a callback may create tasks mid-loop; new tasks first
            // advance on the next frame.
            foreach (TimerTask task in _tasks.ToArray())
            {
                task.Advance(Time.deltaTime);
            }
        }
    }
}
}
