/*
 * JSON-saved container for level reward entries, stored under "level_reward".
 */
using System;
using RSG;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using Newtonsoft.Json;

public class LevelRewardData
{
    public List<LevelRewardInfo> list = new List<LevelRewardInfo>();
}
