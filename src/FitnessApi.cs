/// <summary>
/// Sets up a call to the fitness REST endpoint: always the method name and application key, plus
/// the access token and user id from ServerAPIManager when the key is non-empty.
/// </summary>
public class FitnessApi : RestApiExtention
{
    private const string ApplicationKey = "YOUR_APPLICATION_KEY";

    public FitnessApi(string methodname, RestApiHelper.CallBack inCallback)
        : base("https://api.trackapp.example/TRACK-APP/API/rest.php?", inCallback)
    {
        param("methodName", methodname);
        param("applicationKey", ApplicationKey);
        if (!string.IsNullOrEmpty(ApplicationKey))
        {
            param("accessToken", Singleton<FitnessRun.ServerAPIManager>.Instance.accessToken);
            param("userId", Singleton<FitnessRun.ServerAPIManager>.Instance.userID);
        }
    }
}
