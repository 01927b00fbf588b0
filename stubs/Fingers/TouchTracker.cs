// Stand-in helper for Fingers (Digital Ruby's touch gestures, project-modified copy; not here): follows the
// first two touches of UnityEngine.Input from frame to frame, so the scripts can read how they moved.
using UnityEngine;

namespace DigitalRubyShared
{
    // A struct, so every copy of a script (Instantiate) follows the touches on its own.
    internal struct TouchTracker
    {
        Vector2 last0, last1;
        int lastCount;

        public int Count;          // touches this frame (at most 2 are followed)
        public bool Moving;        // the same touches as last frame, so the deltas below hold
        public Vector2 Previous0, Previous1, Current0, Current1;

        public void Next()
        {
            Touch[] touches = Input.touches;
            Count = touches.Length < 2 ? touches.Length : 2;
            bool ended = false, began = false;
            for (int i = 0; i < Count; i++)
            {
                began |= touches[i].phase == TouchPhase.Began;
                ended |= touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled;
            }
            Moving = Count > 0 && Count == lastCount && !began;
            Previous0 = last0;
            Previous1 = last1;
            if (Count > 0) Current0 = touches[0].position;
            if (Count > 1) Current1 = touches[1].position;
            last0 = Current0;
            last1 = Current1;
            lastCount = ended ? 0 : Count;
        }

        public float PreviousSpan => (Previous1 - Previous0).magnitude;
        public float CurrentSpan => (Current1 - Current0).magnitude;
        public Vector2 PreviousMiddle => (Previous0 + Previous1) * 0.5f;
        public Vector2 CurrentMiddle => (Current0 + Current1) * 0.5f;
    }
}
