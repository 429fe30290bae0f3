/*
 * Lazily created singleton whose save, achievement and leaderboard methods all have empty bodies.
 * Calls to them return without any effect, and callbacks passed to them are never invoked.
 * IsInitialized always returns false, and the two login handlers only write to the log.
 */
using System;
using UnityEngine;

public class GameSavemanager
{
    private static GameSavemanager instance;

    public static GameSavemanager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameSavemanager();
        }
        return instance;
    }

    public void Init() { }

    public void DeInit() { }

    private void OnUserLoginSucceeded()
    {
        Debug.Log("User logged in successfully.");
    }
    
    private void OnUserLoginFailed()
    {
        Debug.Log("User login failed.");
    }

    public bool IsInitialized()
    {
        // Callers that check initialization always get false from this class.
        return false;
    }

    private void OpenSavedGame() { }

    private void FetchSavedGames() { }

    public static void ShowAchievementsUI() { }
    
    public static void GetAchevements() { }

    public static void ReportAchievementProgress(string achievementID, double progress, Action<bool> callback) { }

    public static void ShowLeaderboardUI() { }
    
    public static void ReportLeaderboardScore(long score, string leaderboardName, Action<bool> callback = null) { }
}
