/// <summary>
/// Hears whether a run's progress reached the server.
/// </summary>
public interface SendScoreListener
{
	void onSendScoreSucces(RunScore challenge);
	void onSendScoreError(string error);
}
