// Jewel의 선택
public partial class Stage
{
    public class PickLhs : IInput
    {
        public void Process(Stage s)
        {
            // 마우스 상태 검증
            var jewelhold = s.PollMouse();
            // When the pointer is on a jewel, it is saved as the only pick, and input switches to
            // waiting for its partner.
            if (jewelhold)
            {
                Jewel target = jewelhold;
                s.SavePickedJewel(target, null);

                PickRhs e = new PickRhs(target);
                s.NewInput(e);
            }
        }
    }
}
