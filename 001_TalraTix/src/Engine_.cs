namespace TalraTix
{
    /// <summary>
    /// The engine of a program without panels or zones: the console commands and the offline list of EngineBase0.
    /// </summary>
    public class Engine_ : EngineBase0
    {
        public override void ControlSystem_BindCompleted() => OnBindCompleted();
    }
}
