public class grassController : SceneryController {

	public static bool isReversed,isStopped,isForward;

	protected override void ResetFlags() { isReversed = false; isStopped = false; isForward = false; }

	protected override float GetSpeed() { return Speed(isStopped, isReversed, isForward); }
}
