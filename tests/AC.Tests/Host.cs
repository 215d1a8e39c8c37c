using System;
using System.IO;
using System.Reflection;
using Brivenex.AC.Manager;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brivenex.AC.Tests
{
    public static class Host
    {
        public static string Reset()
        {
            // one folder for the whole run, emptied each time: the game keeps paths under Application.dataPath in statics
            var data = Path.Combine(Path.GetTempPath(), "AC_Tests", Environment.ProcessId.ToString());
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            // the player's statistics and the props' data are process-wide singletons in the game: each test starts anew
            typeof(GameInfo).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), data);
            typeof(GamePropsManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Activator.CreateInstance(typeof(GamePropsManager), true));
            return data;
        }
    }
}
