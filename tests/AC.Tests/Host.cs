using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brivenex.AC.Tests
{
    public static class Host
    {
        public static string Reset()
        {
            var data = Path.Combine(Path.GetTempPath(), "AC_Tests", Guid.NewGuid().ToString("N"));
            EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), data);
            return data;
        }
    }
}
