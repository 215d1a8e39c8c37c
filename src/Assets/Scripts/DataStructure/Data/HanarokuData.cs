/*
 * Stores a current value and the list of allowed values. ValidValue stays null until assigned.
 */
using System;
using System.Collections.Generic;
using Brivenex.AC.Common;

namespace Brivenex.AC.Data
{
    [Serializable]
    public class HanarokuData
    {
        public HanarokuData()
        {
        }

        public int CurrentValue { get; set; }

        public List<int> ValidValue { get; set; }
    }
}
