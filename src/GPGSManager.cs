/*
 * Static wrapper over Unity's Social API backed by Google Play Games. The static constructor
 * activates the platform and sets Active the first time the class is used. SignIn authenticates
 * and records the outcome in IsSignIn and LoginFail. User id, name and achievement queries check
 * IsSignIn, while score and achievement reports check Social.localUser.authenticated instead.
 * SetDecoration maps medal numbers 1 to 5 to achievement ids and reports each at full progress.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public static class GPGSManager
{
    /// <summary>
    /// Cached once a sign-in id longer than 3 characters has been read.
    /// </summary>
    private static string UserID = string.Empty;

    private const string Achievement_Character = "YOUR_ACHIEVEMENT_CHARACTER_ID";
    private const string Achievement_Means = "YOUR_ACHIEVEMENT_MEANS_ID";
    private const string Achievement_Gamer = "YOUR_ACHIEVEMENT_GAMER_ID";
    private const string Achievement_Hunter = "YOUR_ACHIEVEMENT_HUNTER_ID";
    private const string Achievement_Poop = "YOUR_ACHIEVEMENT_POOP_ID";
    private const string Leaderboard_HighScore = "YOUR_LEADERBOARD_HIGHSCORE_ID";

    /// <summary>
    /// Set only by the SignIn callback and cleared by SignOut.
    /// </summary>
    public static bool IsSignIn = false;
   
   
public static bool Active = false;

    /// <summary>
    /// Reset when each SignIn starts and set only by a failed callback, so callers can tell a
    /// failure from a pending attempt.
    /// </summary>
    public static bool LoginFail = false;

    static GPGSManager()
    {
        Active = true;

        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    public static void SignIn()
    {
        LoginFail = false;
        if(!Active)
            return;
            
        // The callback runs later, so IsSignIn is not yet updated when SignIn returns.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                IsSignIn = true;
                Debug.Log("You've successfully logged in");
            }
            else
            {
                IsSignIn = false;
                LoginFail = true;
                Debug.Log("Login failed");
            }
        });    
    }

    public static string GetSignID()
    {
        if (!IsSignIn)
            return string.Empty;

        // An id of 3 characters or fewer is never cached, and an empty string is returned instead.
        if (UserID == string.Empty)
        {
            if (Social.localUser.id.Length > 3)
                UserID = Social.localUser.id;
        }

        return UserID;
    }

    public static string GetUserName()
    {
        if (!IsSignIn)
            return string.Empty;

        return Social.localUser.userName;
    }

    public static void SignOut()
    {
        if (!Active || !IsSignIn)
            return;
            
        // The flag is cleared before the platform sign-out call.
        IsSignIn = false;
        Debug.Log("GPGS LogOut");
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
    }

    public static void ShowDecorations()
    {
        if(!Active)
            return;
        Social.ShowAchievementsUI();
    }

    public static string GetDecorations()
    {
        // Collects the ids of completed achievements, each followed by a newline, in the
        // LoadAchievements callback.
        string decorations = string.Empty;
        
    	if(!Active || !IsSignIn)
            return decorations;

        Social.LoadAchievements((IAchievement[] achievements) =>
        {
            foreach (IAchievement achievement in achievements)
            {
                if (achievement.completed)
                    decorations += achievement.id + "\n";
            }
        });
        return decorations;
    }

    public static void ShowHighScore()
    {
        if(!Active)
            return;
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(Leaderboard_HighScore);
    }

    public static void SetHighScore(long score)
    {
        if(!Active)
            return;
        // If the user is not authenticated, nothing is reported; a report's outcome is only
        // logged.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score , Leaderboard_HighScore , (bool success) =>
            {
                if (success)
                {
                    Debug.Log("SetHightScore = True");
                }
                else
                {
                    Debug.Log("SetHightScore = False");
                }
            });


        }
    }

    private static void SetAchievement(string achievement)
   {
       if(!Active)
            return;
       
       // A progress of 100.0 marks the achievement as fully unlocked.
       Social.ReportProgress(achievement, 100.0, (bool success) => {
           if (success)
           {
               Debug.Log("You've successfully logged in");
           }
           else
           {
               Debug.Log("Login failed for some reason");
           }
       });
   }

    public static void SetDecoration(int medal)
    {
        if(!Active)
            return;
        
        if (!Social.localUser.authenticated)
            return;

        // Medal numbers outside 1 to 5 are ignored.
        switch (medal)
        {
            case 1:
                SetAchievement(Achievement_Character);
                break;
            case 2:
                SetAchievement(Achievement_Means);
                break;
            case 3:
                SetAchievement(Achievement_Gamer);
                break;
            case 4:
                SetAchievement(Achievement_Hunter);
                break;
            case 5:
                SetAchievement(Achievement_Poop);
                break;
            default:
                break;
        }
    }

}
