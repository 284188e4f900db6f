/*
 * Exchanges two jewels as a queued event. On the first Process call it checks that both can be
 * picked and that no wall lies between them, then exchanges the jewels, animates both to
 * Vector3.zero and disables stage input. It then replaces _action with a no-op, so later polls do
 * nothing. A blocked swap is passed to PumpEvent and keeps _action unchanged. Once both animations
 * report completion, the swapping flags clear, Match runs and the event removes itself from the
 * stage.
 */
using UnityEngine;

public partial class Stage
{
    // 옆으로 이동
    // 선택한 Jewel과 선택하는 Jewel간에 위치를 바꾼다.
    public partial class Swap : IEvent
    {
        public Jewel lhs { get; private set; }

        public Jewel rhs { get; private set; }

        private int _animCount;
        private bool _magicSwap = true;

        private System.Action<Stage> _action = null;
        protected Stage _stage;

        public Swap(Jewel lhs, Jewel rhs, bool magicSwap = false)
        {
            this.lhs = lhs;
            this.rhs = rhs;
            _magicSwap = magicSwap;

            _action = _Swap;
        }
    
        public void Process(Stage s)
        {
            _action(s);
        }

        private void _Swap(Stage s)
        {
            _stage = s;

            if (!lhs.IsPickable || !rhs.IsPickable)
            {
                s.PumpEvent(this);
                return;
            }

            if (lhs.basehold.hasWall(rhs.basehold))
            {
                s.PumpEvent(this);
                return;
            }

            s.RemoveHints();
            // The pair is saved before Exchange moves the jewels.
            s.SavePickedJewel(lhs, rhs);

            lhs.Exchange(rhs);
            // Set to 2 before either animation starts, one per jewel; each completion callback
            // counts it down.
            _animCount = 2;

            lhs.swapping = rhs.swapping = true;
            _stage.inputEnabled = false;

            AnimatePosition.Do(lhs.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), s._swapDuration, 0, null, OnCompleted);
            AnimatePosition.Do(rhs.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), s._swapDuration, 0, null, OnCompleted);

            _action = (ss) => { };
        }

        private void OnCompleted(EZAnimation anim)
        {
            // Only the completion that brings the count to 0 finishes the swap, so Match runs once
            // after both jewels have arrived.
            if (0 == (--_animCount))
            {
                lhs.swapping = rhs.swapping = false;

                this.Match();

                _stage.Remove(this);
            }
        }

        static System.Action<Stage> air;
    }
}
