/// <summary>
/// The screen that started a social-network sign-in (FacebookLoginFlow) hears its steps through this.
/// </summary>
public interface FBLoggerListener
{
	void showLoading();
	void onFBLoginError(string error);
	void onFBLoginCancelled();
	void onLoggedInFB();
}
