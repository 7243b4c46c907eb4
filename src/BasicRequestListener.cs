/// <summary>
/// Hears a game-server request that answers nothing but success or an error.
/// </summary>
public interface BasicRequestListener
{
	void onSuccess();
	void onError(string error);
}
