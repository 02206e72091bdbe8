/*
 * Sends requests to one fixed server URL and lets callers poll for the outcome. Get and both Post
 * overloads reset status and Result, build a request, then start the WaitForRequest coroutine. The
 * Post overloads add the sign ID, the state and an MD5 check code. The coroutine waits for the
 * reply, parses the comma-separated text by state through GetFieldData, and sets status true
 * whether the request succeeded or failed. Callers poll GetStatus until it is true, then read
 * GetResult and ResultData. State 0 can replace the saved player data with the server copy, and
 * state 7 uploads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebData : MonoBehaviour {
  /// <summary>
  /// Set false when a request starts and true once it finishes, with or without error; callers poll
  /// it.
  /// </summary>
  bool status;
  string Url = "https://game-server.example/Poopbomb/PoopBomb.php";
  /// <summary>
  /// Stays -1 for an error or a rejected reply; otherwise GetFieldData sets it.
  /// </summary>
  int Result = -1;
  /// <summary>
  /// Only the dictionary Post overload clears this; only states 1–6 set it.
  /// </summary>
  string strResult = string.Empty;

  /// <summary>
  /// Returns the WWW so the caller can inspect it too; strResult is not cleared here.
  /// </summary>
  public WWW Get(int state) {
    status = false;
    Result = -1;
    WWW www = new WWW(Url);
    StartCoroutine(WaitForRequest(state, www));
    return www;
  }

  public void Post(int state) {
    status = false;
    Result = -1;
    WWWForm form = new WWWForm();

    Debug.Log("usid=" + GPGSManager.GetSignID());
    form.AddField("usid", GPGSManager.GetSignID());

    Debug.Log("state=" + state.ToString());
    form.AddField("state", state.ToString());

    // NameCode hashes the sign ID followed by the state number, so ID "abc" with state 7 hashes
    // "abc7".
    string DataNameTxt = GPGSManager.GetSignID() + state.ToString();
    Debug.Log("NameCode=" + GetCode(DataNameTxt));
    form.AddField("NameCode", GetCode(DataNameTxt));

    // State 7 uploads the local player data; every other state sends the account mail instead.
    if (state == 7) {
      PlayerData pd = GameDataManager.GetData();

      form.AddField("Coins", pd.CoinCount);
      form.AddField("Characters", pd.Characters);
      form.AddField("BombPowers", pd.Powers);
      form.AddField("BombTimes", pd.Times);
      form.AddField("Levels", pd.Level);
      Debug.Log("Coins=" + pd.CoinCount);
      Debug.Log("Characters=" + pd.Characters);
      Debug.Log("BombPowers=" + pd.Powers);
      Debug.Log("BombTimes=" + pd.Times);
      Debug.Log("Levels=" + pd.Level);

      // Fixed timestamp format; state 0 later reads server times back with DateTime.Parse.
      form.AddField("UserTime", pd.UserTime.ToString("yyyy-MM-dd HH:mm:ss"));
      Debug.Log("UserTime=" + pd.UserTime.ToString("yyyy-MM-dd HH:mm:ss"));
    }
    else {
      form.AddField("UserMail", GameDataManager.Accounts);
    }

    WWW www = new WWW(Url, form);
    StartCoroutine(WaitForRequest(state, www));
  }

  public void Post(int state, Dictionary<string, string> post) {
    status = false;
    Result = (int)-1;
    strResult = string.Empty;
    WWWForm form = new WWWForm();

    form.AddField("usid", GPGSManager.GetSignID());

    form.AddField("state", state.ToString());

    string DataNameTxt = GPGSManager.GetSignID() + state.ToString();
    form.AddField("NameCode", GetCode(DataNameTxt));

    // Caller-supplied fields come after the usid, state and NameCode fields.
    foreach (KeyValuePair<string, string> dic in post) {
      form.AddField(dic.Key, dic.Value);
    }

    WWW www = new WWW(Url, form);
    StartCoroutine(WaitForRequest(state, www));
  }

  IEnumerator WaitForRequest(int state, WWW www) {
    yield return www;

    // Parse only a reply with no error and a matching URL; both branches set status so polling
    // ends.
    if (www.error == null && (www.url == "https://game-server.example/Poopbomb/PoopBomb.php")) {
      Result = GetFieldData(state, www.text);
      status = true;
    }
    else {
      Debug.Log("WWW Error: " + www.error);
      status = true;
    }
  }

  int GetFieldData(int state, string data) {
    int fd = -1;
    // A reply with no commas gives a single element.
    string[] strData = data.Split(','); // In this case lets split by comma.
    switch (state) {
      case 0:
        // A full sync reply needs at least 12 fields: six flags, characters, powers, times,
        // timestamp, coins, level.
        if (strData.Length > 11) {
          bool charecter;
          bool power;
          bool time;
          bool hat;
          bool coin;
          bool level;

          // Flags 0–5 are only logged: "0" reads false, anything else true.
          if (strData[0] == "0") charecter = false;
          else charecter = true;

          if (strData[1] == "0") power = false;
          else power = true;

          if (strData[2] == "0") time = false;
          else time = true;

          if (strData[3] == "0") hat = false;
          else hat = true;

          if (strData[4] == "0") coin = false;
          else coin = true;

          if (strData[5] == "0") level = false;
          else level = true;

          Debug.Log("WebData Set0 = " +
            "" + charecter +
            "" + power +
            "" + time +
            "" + hat +
            "" + coin +
            "" + level
            );

          PlayerData pd = GameDataManager.GetData();
          PlayerData wpd = new PlayerData();
          // DateTime.Parse throws if field 9 is not a date, which stops the coroutine before
          // status is set.
          System.DateTime webTime = System.DateTime.Parse(strData[9]);
          // Server data wins only when newer, e.g. local 10:00 versus server 11:00; local login,
          // sound, notify and enemy count are kept.
          if (pd.UserTime < webTime) {
            wpd.Characters = strData[6];
            wpd.Powers = strData[7];
            wpd.Times = strData[8];
            wpd.UserTime = webTime;
            wpd.CoinCount = strData[10];
            wpd.Level = strData[11];
            wpd.GPGSLogin = pd.GPGSLogin;
            wpd.Sound = pd.Sound;
            wpd.Notify = pd.Notify;
            wpd.AllEnemyCount = pd.AllEnemyCount;
          }
          else {
            // An older or equal server time keeps the local data object as is.
            wpd = pd;
          }

          GameDataManager.SetData(wpd);
          // 1 means synced; a short reply starting "TRUE" gives 2, anything else -1.
          fd = 1;
        } else {
          Debug.Log("GetFieldData = " + data);
          if (strData[0] == "TRUE") {
            Debug.Log("New Use");
            fd = 2;
          } else {
            Debug.Log("Error");
            fd = -1;
          }
        }
        break;
      case (int)1:
      case (int)2:
      case (int)3:
      case (int)4:
      case (int)5:
      case (int)6:
        // On "TRUE" the result is the state number and strResult joins fields 1 and 2, so
        // "TRUE,5,9" gives "5,9".
        if (strData[0] == "TRUE") {
          fd = (int)state;
          strResult = strData[1] + "," + strData[2];
          Debug.Log("strResult = " + strResult);
        }
        else {
          fd = (int)-1;// wait user call back
        }
        break;
      case 7:
        // A reply starting "TRUE" confirms the upload and gives 7.
        if (strData[0] == "TRUE") {
          fd = state;
        } else {
          fd = -1;// wait user call back
        }
        break;
      default:
        fd = -1;// wait user call back
        break;
    }
    return fd;
  }

  public bool GetStatus() {
    return status;
  }
  public int GetResult() {
    return Result;
  }

  public string ResultData() {
    return strResult;
  }

  /// <summary>
  /// Returns the MD5 of the ASCII bytes as 32 lowercase hex characters without dashes.
  /// </summary>
  string GetCode(string data) {
    using var md5Hasher = System.Security.Cryptography.MD5.Create();
    var hashed = md5Hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes(data));
    return System.BitConverter.ToString(hashed).Replace("-", string.Empty).ToLower();
  }
}
