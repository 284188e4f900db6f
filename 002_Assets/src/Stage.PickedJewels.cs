public partial class Stage
{
    /// <summary>
    /// Serializable, so Unity can show and save the lhs and rhs jewel pair.
    /// </summary>
    [System.Serializable]
    public class PickedJewels
    {
        public Jewel _lhs;
        public Jewel _rhs;
    }
}
