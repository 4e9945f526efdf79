/*
 * Keeps the player's login state in PlayerPrefs. The constructor loads five strings stored under
 * the key constants, and the flag properties test which of them are present. SaveToPPs writes back
 * the non-empty ones and flushes, and the static ClearData deletes all five keys. A missing key
 * loads as an empty string, so a fresh install has no login data, no session and no bound account.
 */
using UnityEngine;

public class AccountData
{
    /// <summary>
    /// Every read, write and delete uses these constants, so renaming one leaves any value already
    /// saved under the old name unreachable.
    /// </summary>
    public const string uid_PPKey = "uid";
    public const string secretKey_PPKey = "secretKey";
    public const string session_PPKey = "session";
    public const string accName_PPKey = "accName";
    public const string accPwd_PPKey = "accPwd";

    public AccountData()
    {
        uid = PlayerPrefs.GetString(uid_PPKey, string.Empty);
        secret = PlayerPrefs.GetString(secretKey_PPKey, string.Empty);

		session = PlayerPrefs.GetString(session_PPKey, string.Empty);

        accName = PlayerPrefs.GetString(accName_PPKey, string.Empty);
        accPwd = PlayerPrefs.GetString(accPwd_PPKey, string.Empty);


    }

    public string uid { get; set; }
    public string secret { get; set; }

	public string session;

    public string accName;
    public string accPwd;

    //유저 고유번호, 시크릿번호 있음 = 로그인 정보 있음
    public bool haveLoginData { get { return !string.IsNullOrEmpty(uid) && !string.IsNullOrEmpty(secret); } }

	//세션번호 있음
	public bool haveSession{ get { return !string.IsNullOrEmpty(session); } }

	//아이디,비번 있음 = 로그인 가능
    public bool isAccountBinded { get { return !string.IsNullOrEmpty(accName) && !string.IsNullOrEmpty(accPwd); } }

    /// <summary>
    /// Accepts a name only if it is non-empty and contains both '@' and '.', and a password only if
    /// it has 4 to 8 characters inclusive; a 9-character password returns false.
    /// </summary>
    public static bool isAccValid(string in_accName, string in_accPwd)
    {
        if (in_accName.Length > 0 && in_accName.Contains("@") && in_accName.Contains(".")
            && in_accPwd.Length >= 4 && in_accPwd.Length <= 8)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void ClearData()
    {
        PlayerPrefs.DeleteKey(uid_PPKey);
        PlayerPrefs.DeleteKey(secretKey_PPKey);
        PlayerPrefs.DeleteKey(session_PPKey);
        PlayerPrefs.DeleteKey(accName_PPKey);
        PlayerPrefs.DeleteKey(accPwd_PPKey);
    }

    /// <summary>
    /// Empty or null fields are skipped, not written, so blanking a field in memory leaves the
    /// stored value in place; only ClearData removes stored values.
    /// </summary>
    public void SaveToPPs()
    {
        if (!string.IsNullOrEmpty(uid))
            PlayerPrefs.SetString(uid_PPKey, uid);

        if (!string.IsNullOrEmpty(secret))
            PlayerPrefs.SetString(secretKey_PPKey, secret);

		if (!string.IsNullOrEmpty(session))
			PlayerPrefs.SetString(session_PPKey, session);

        if (!string.IsNullOrEmpty(accName))
            PlayerPrefs.SetString(accName_PPKey, accName);

        if (!string.IsNullOrEmpty(accPwd))
            PlayerPrefs.SetString(accPwd_PPKey, accPwd);

        PlayerPrefs.Save();
    }
}
