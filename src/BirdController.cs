/// <summary>
/// Speed comes from two static flags shared by every instance; ResetFlags clears both.
/// </summary>
public class BirdController : SceneryController {

	public static bool isReversed,isStopping;

	protected override void ResetFlags() { isReversed = false; isStopping = false; }

	protected override float GetSpeed() { return Speed(isStopping, isReversed, false); }
}
