// The player's game-server account: the id and name the server gave at registration, kept in PlayerPrefs so that a
// registered player stays registered.
using LitJson;
using UnityEngine;

public class UserAccount
{
    private static UserAccount _instance;

    public static UserAccount Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UserAccount();
            }
            return _instance;
        }
    }

    public string UID
    {
        get { return PlayerPrefs.GetString(Pref_Key.USER_ID.ToString()); }
    }

    public string UName
    {
        get { return PlayerPrefs.GetString(Pref_Key.USER_Name.ToString()); }
    }

    public bool IsRegisted
    {
        get { return !string.IsNullOrEmpty(UID); }
    }

    // The server's reply to Regist: {"u_id":"100001","u_name":"<name>"}. The caller then broadcasts REGIST_SUCCESS.
    public void RegistSuccess(JsonData json)
    {
        PlayerPrefs.SetString(Pref_Key.USER_ID.ToString(), json["u_id"].ToString());
        PlayerPrefs.SetString(Pref_Key.USER_Name.ToString(), json["u_name"].ToString());
    }
}
