// Stand-in for the Scene Manager asset (SMSceneManager, SMSceneConfiguration, SMSceneConfigurationAdapter, SMLevelProgress):
// holds the configuration's levels and screens and loads a level through an SMTransition, which calls
// Application.LoadLevel. After the last level comes the first screen.
using System;
using UnityEngine;

public class SMSceneConfiguration : ScriptableObject
{
    public string[] levels;
    public string[] screens;
    public bool activeConfiguration;
    public string _guid;
}

public class SMSceneConfigurationAdapter
{
    private readonly SMSceneConfiguration _configuration;

    public SMSceneConfigurationAdapter(SMSceneConfiguration configuration)
    {
        _configuration = configuration;
    }

    public string Name
    {
        get { return _configuration._guid; }
    }

    public string[] Levels
    {
        get { return _configuration.levels; }
    }

    public string[] Screens
    {
        get { return _configuration.screens; }
    }
}

public class SMLevelProgress
{
    public SMLevelProgress(string configurationName)
    {
        ConfigurationName = configurationName;
    }

    public string ConfigurationName { get; private set; }

    public string CurrentLevelId { get; set; }
}

public class SMSceneManager
{
    private readonly SMSceneConfigurationAdapter _configuration;

    public SMSceneManager(SMSceneConfigurationAdapter configuration)
    {
        _configuration = configuration;
    }

    public string ConfigurationName
    {
        get { return _configuration.Name; }
    }

    public SMLevelProgress LevelProgress { get; set; }

    public void LoadFirstLevel()
    {
        LoadLevel(_configuration.Levels[0]);
    }

    public void LoadNextLevel()
    {
        var index = Array.IndexOf(_configuration.Levels, LevelProgress.CurrentLevelId) + 1;
        if (index < _configuration.Levels.Length)
        {
            LoadLevel(_configuration.Levels[index]);
        }
        else
        {
            LoadScreen(_configuration.Screens[0]);
        }
    }

    public void LoadPreviousLevel()
    {
        var index = Array.IndexOf(_configuration.Levels, LevelProgress.CurrentLevelId) - 1;
        LoadLevel(_configuration.Levels[Math.Max(index, 0)]);
    }

    public void LoadLevel(string levelId)
    {
        LevelProgress.CurrentLevelId = levelId;
        LoadScreen(levelId);
    }

    private void LoadScreen(string screenId)
    {
        var transition = new GameObject("SMTransition").AddComponent<SMTransition>();
        transition.screenId = screenId;
    }
}
