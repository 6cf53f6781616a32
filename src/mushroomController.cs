public class mushroomController : SceneryController {

	public static bool isStopped;

	protected override void ResetFlags() { isStopped = false; }

	protected override float GetSpeed() { return Speed(isStopped, false, false); }
}
