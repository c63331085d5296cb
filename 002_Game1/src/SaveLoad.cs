/*
 * Data holders for saving: player settings with one standard practice flag, a list of advanced
 * flags and player name strings, and game data as score and name arrays.
 */
using System;
using System.Collections.Generic;

namespace Game1
{
    public struct SavePlayerSetting
    {
        public bool StandardPractiseCtrl;
        public List<bool> AdvancedPractiseCtrl;
        public List<String> Player;
    }

    public struct SaveGameData
    {
        public int[] Scores;
        public string[] Names;
    }   
}
