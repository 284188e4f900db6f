/*
 * Second step of a swap pick: the first jewel is focused when the state is created. Each poll then
 * either ignores the pointer or, for an adjacent jewel, queues a Swap at the front and returns
 * input to PickLhs.
 */
using UnityEngine;

// Jewel의 선택
public partial class Stage 
{
    // 대상(Lhs)을 선택한 상태
    public class PickRhs : IInput
    {
        public PickRhs(Jewel lhs)
        {
            this.lhs = lhs;

            lhs.OnFocusIn();
        }

        public Jewel lhs { get; private set; }

        // 대상에게 상호 작용할 Jewel을 선택
        public void Process(Stage s)
        {
            // 마우스 입력이 비정상
            var jewelhold = s.PollMouse();
            // A click that lands on a jewel that is not adjacent also falls through, so this state
            // stays active with lhs focused.
            if (!jewelhold || lhs == jewelhold || lhs.basehold.hasWall(jewelhold.basehold))
            {
                return;
            }

            // 마우스 상호 대상이 이웃임
            if (lhs.IsNeighbor(jewelhold))
            {
                s.RemoveHints();
                s.stopLastTouchState();

                Swap e = new Swap(lhs, jewelhold);
                s.AddFirst(e);
                s.NewInput(new PickLhs());
                lhs.OnFocusOut();
                return;
            }
        }
    }
}
