/*
 * Collects the server method names, reply keys and response codes used by the request handlers.
 * Each FitnessApi call is built from one of the method-name strings, and the handlers read the
 * reply through the RESPONSE_MSG and RESPONSE_INFO keys. The method names are static strings
 * rather than constants, while the STATUS_ and RESPONSE_CODE_ values are const, which is what lets
 * the handlers use them as switch case labels.
 */
using UnityEngine;

public static class ServerConstant
{
	/// <summary>
	/// These are assignable fields: changing one at runtime changes the server method that every
	/// later request built from it calls.
	/// </summary>
	public static string USER_LOGIN = "user.login";
	public static string USER_REGISTER = "user.register";
	public static string LEADERBOARD_GETMEDALBASED = "leaderboard.getMedalBased";
	public static string LEADERBOARD_GETTIMEBASED = "leaderboard.getTimeBased";
	public static string USER_SENDPUSHNOTIFICATION = "user.sendPushNotification";
	public static string GAME_CLOSE ="game.close";
	public static string GAME_CREATE ="game.create";
	public static string GAME_SAVE="game.save";
	public static string GAME_OVER ="game.over";
	public static string GAME_GETDETAIL="game.getDetail";
	public static string GAME_REMOVEUSER="game.removeUser";
	public static string USER_GETDETAIL = "user.getDetail";
	public static string USER_GETRANDOM ="user.getRandom";
	public static string USER_RESETPASSWORD = "user.resetPassword";
	public static string USER_UPDATE="user.update";
	public static string USER_GAMESTATUS="user.getGameStatus";

	public static string TOURNAMENT_GETACTIVE="tournament.getActive";
	public static string TOURNAMENT_LIST="tournament.list";
	public static string TOURNAMENT_GETDETAIL="tournament.getDetail";
	public static string TOURNAMENT_REGISTER="tournament.register";
	public static string TOURNAMENT_UNREGISTER="tournament.unregister";

	public static string ANDROIDDEVEICETOKEN = "AndroidToken";
	public static string IOSDEVEICETOKEN = "IOSToken";
	/// <summary>
	/// Key of the reply object that GetResponseMessage extracts and re-serializes so it can be
	/// deserialized into typed classes.
	/// </summary>
	public static string RESPONSE_MSG = "responseMsg";
	public static string RESPONSE_INFO = "responseInfo";

	/// <summary>
	/// Codes of the reply's responseCode. STATUS_* are also the game status values of game.getDetail:
	/// 1 open, 2 closed, 3 finished.
	/// </summary>
	public const int STATUS_SUCCESS = 1;
	public const int STATUS_CHALLENGE_CLOSED = 2;
	public const int STATUS_CHALLENGE_FINISHED = 3;
	public const int RESPONSE_CODE_ACCESS_TOKEN_EXPIRY = 205;
	/// <summary>
	/// The handlers' literal case 207 is this same value, which ResponseCode.INVALID_USERDETAIL
	/// also names.
	/// </summary>
	public const int RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT = 207;

	public enum ResponseCode
	{
		SUCCESS = 1,
		INVALID_USERDETAIL = 207,
		TOURNAMENT_DETAILS_EMPTY = 238
	}


    public static string INVENTORY_GET_MASTERLIST = "inventory.getMasterList";
    public static string INVENTORY_PURCHASE = "inventory.purchase";
    public static string INVENTORY_USERLIST = "inventory.userList";

    public static string FBSHARE_UPLOAD = "fbshare.upload";
    public static string NOTIFICATION_FBPUSH = "notification.fbPush";
    public static string FEEDBACK_SEND = "feedback.send";
    public static string USER_GETPREVIOUSRESULT = "user.getPreviousResult";

}
