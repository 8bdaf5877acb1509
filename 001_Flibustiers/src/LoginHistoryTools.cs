/*
 * Stores up to ten recent logins in PlayerPrefs as a single string. Each entry is one line of five
 * semicolon-separated fields: name, token, host, port and last login time. StoreCurrentLoginToken
 * records the connection manager's current token, updating the time of a known token or adding a
 * new entry, then sorts newest first and saves. RestoreHistory parses the string back into a list
 * that callers change and pass to SaveHistory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Flibustiers.Client.Assets.System.Core.Game;

public class LoginHistoryTools
{

    const string HISTORY_KEY = "LOGIN_HISTORY";

    public void StoreCurrentLoginToken()
    {
        if (ConnectionManager.LoginTokenData == null)
        {
            return;
        }
        var list = RestoreHistory();
        // Entries are identified by token alone, so a known token gets only a new time while its
        // stored host and port stay as they were.
        if (list.Exists(i => i.Token == ConnectionManager.LoginTokenData.Token))
        {
            var founded = list.Find(i => i.Token == ConnectionManager.LoginTokenData.Token);
            founded.LastLoginTime = GetDateNow();
        }
        else
        {
            list.Add(new LoginHistoryData {
                Token = ConnectionManager.LoginTokenData.Token,
                Host = ConnectionManager.LoginTokenData.Host,
                Port = ConnectionManager.LoginTokenData.Port,
                LastLoginTime = GetDateNow()
            });
        }
        // Sorting before saving means the ten kept by SaveHistory are the most recent.
        list.Sort(Compare);
        SaveHistory(list);
    }

    public int Compare(LoginHistoryData x, LoginHistoryData y)
    {
        // Arguments are swapped to sort newest first; plain string comparison works because the
        // time format runs from year down to seconds with fixed-width fields.
        return y.LastLoginTime.CompareTo(x.LastLoginTime);
    }

    public List<LoginHistoryData> RestoreHistory()
    {
        List<LoginHistoryData> list = new List<LoginHistoryData>();
        try
        {

            if (PlayerPrefs.HasKey(HISTORY_KEY))
            {
                string temp = PlayerPrefs.GetString(HISTORY_KEY);
                string[] items = temp.Split('\n');
                foreach (var item in items)
                {
                    string[] param = item.Split(';');
                    // Lines without exactly five fields are skipped, which includes the empty
                    // piece after the final newline and any line whose values contain a semicolon.
                    if (param.Length != 5)
                    {
                        continue;
                    }
                    list.Add(new LoginHistoryData
                    {
                        Name = param[0],
                        Token = param[1],
                        Host = param[2],
                        Port = param[3],
                        LastLoginTime = param[4]
                    });
                }

            }

        }
        catch (Exception)
        {
            // On a parse exception the stored history is deleted, and the entries read before the
            // failure are still returned.
            Debug.LogWarning("### Clear old history list");
            PlayerPrefs.DeleteKey(HISTORY_KEY);
            PlayerPrefs.Save();
        }
        return list; 
    }

    public void SaveHistory(List<LoginHistoryData> list)
    {
        string temp = string.Empty;
        int counter = 0;
        foreach (var item in list)
        {
            temp += string.Format("{0};{1};{2};{3};{4}\n", item.Name, item.Token, item.Host, item.Port, item.LastLoginTime);
            // The counter rises after each entry is written, so at most ten entries are kept and
            // the rest are dropped.
            if (++counter >= 10)
            {
                break;
            }
        }
        PlayerPrefs.SetString(HISTORY_KEY, temp);
        PlayerPrefs.Save();
    }

    private string GetDateNow()
    {
        // Local time, in a format whose text order matches time order.
        return DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
    }

    public void ResetHistory()
    {
        PlayerPrefs.DeleteKey(HISTORY_KEY);
        PlayerPrefs.Save();
    }
}

/// <summary>
/// A saved login entry; every field except LastLoginTime starts as an empty string.
/// </summary>
public class LoginHistoryData
{
    public string LastLoginTime;
    public string Name = string.Empty;
    public string Token = string.Empty;
    public string Host = string.Empty;
    public string Port = string.Empty;
}
