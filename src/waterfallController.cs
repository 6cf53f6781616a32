public class waterfallController : SceneryController {

	public static bool isReversed,isStopped;

	protected override void ResetFlags() { isReversed = false; isStopped = false; }

	protected override float GetSpeed() { return Speed(isStopped, isReversed, false); }
}
