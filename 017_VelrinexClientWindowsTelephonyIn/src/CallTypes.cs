/*
 * A fixed set of four call categories. Each has a constant id, a Code taken from the constant's
 * own name through nameof (so Code is, for example, "IncommingId"), and German and English names.
 */
namespace Velrinex.Client.Windows.TelephonyIntegration;

public static class CallTypes
{
	private const string IncommingId = "eddab5af-76aa-464d-bb8e-c6535bf6b5bc";
	private const string OutgoingId = "95a661a5-e1da-4e30-8e49-e5a8b79e5431";
	private const string MissedId = "24ec54a2-8803-480a-ab3d-d0d75f24a436";
	private const string NotReachedId = "e457eee2-f76d-4d53-a7f9-0d1f42ffc32d";

	public static readonly CallType CallIncoming = new(IncommingId, nameof(IncommingId), "Eingehend", "Incoming");
	public static readonly CallType CallOutgoing = new(OutgoingId, nameof(OutgoingId), "Ausgehend", "Outgoing");
	public static readonly CallType CallMissed = new(MissedId, nameof(MissedId), "Verpasster Anruf", "Missed call");

	public static readonly CallType CallNotReached =
		new(NotReachedId, nameof(NotReachedId), "Nicht erreicht", "Not reached");
}
