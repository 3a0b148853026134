/*
 * Loads the rank boards from local storage under the "rank" key, or builds and saves fresh ones
 * when nothing is stored, and resolves its promise synchronously with null either way. A stored
 * board is deserialized into app.appData.rankData, and each entry's config is relinked from the
 * loaded rank AI configs. A fresh board gets today's midnight as RankTime and one list per
 * RankType and CareerType, each holding 20 AI entries plus the player. Its daily counters are
 * zeroed and it is persisted through SaveRankDataCmd. GetRankRewardCmd writes the same storage key
 * after a claim.
 */
using System;
using RSG;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class GetRankDataCmd : MsgCmd
{
    public GetRankDataCmd(GameApp _app):base(_app)
    {
    }
    public override string GetMain()
    {
        return "";
    }
    public override string GetSub()
    {
        throw new NotSupportedException();
    }
    public override void Receive(params object[] args)
    {
    }
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        string data = app.localStorageSystem.GetString("rank");
        if (!string.IsNullOrEmpty(data))
        {
            app.appData.rankData = JsonConvert.DeserializeObject<RankData>(data);
            foreach (RankType type in Enum.GetValues(typeof(RankType)))
            {
                var byCareer = app.appData.rankData.rankByType[type];
                foreach (CareerType career in Enum.GetValues(typeof(CareerType)))
                {
                    // 21 entries per career list: the 20 AI rivals plus the player's own entry
                    // added by CreateRankData; indexing past a shorter stored list throws.
                    for (int i = 0; i < 21; i++)
                    {
                        var info = byCareer[career][i];
                        // List.Find returns null when no config has the entry's AIConfigID, so the
                        // player's entry, which never had an AI config set, may end up with a null
                        // config.
                        info.config = app.configData.rankAIConfigs.Find((RankAIConfig cfg) =>
                        {
                            return cfg.ID == info.AIConfigID;
                        });
                    }
                }
            }

        }
        else
        {
            // The year, month and day constructor drops the time of day, so RankTime is midnight
            // of the current day; RewardTime is that midnight plus a minute count read from game
            // config.
            app.appData.rankData.RankTime = new DateTime(DateTime.Now.Year , DateTime.Now.Month ,DateTime.Now.Day );
            app.appData.rankData.RewardTime = app.appData.rankData.RankTime + TimeSpan.FromMinutes(app.configData.gameConfig[66].Value);
            app.appData.rankData.RankType = RankType.Kill;
            app.appData.rankData.LastUpdateTime = app.appData.rankData.RankTime;
            AppLog.Log("生成排行榜时间 : " + app.appData.rankData.RankTime);
            // The Adds here and in CreateRankData expect rankData's dictionaries to be empty,
            // since Dictionary.Add throws on a key that is already present.
            CreateRankData();

            foreach (CareerType type in Enum.GetValues(typeof(CareerType)))
            {
                app.appData.rankData.TodayKill.Add(type, 0);
                app.appData.rankData.TodayWin.Add(type, 0);
            }
            new SaveRankDataCmd(app).Send();
        }

        promise.Resolve(null);
        return promise;
    }

    /// <summary>
    /// Fills rankByType with one list per RankType and CareerType: 20 AI entries drawn by weight
    /// from the configs of that RankType, plus the player, then sorted and ranked.
    /// </summary>
    private void CreateRankData()
    {
        foreach (RankType type in Enum.GetValues(typeof(RankType)))
        {
            var byCareer = new System.Collections.Generic.Dictionary<CareerType, System.Collections.Generic.List<RankInfo>>();
            app.appData.rankData.rankByType.Add(type, byCareer);

            foreach (CareerType career in Enum.GetValues(typeof(CareerType)))
            {
                var careerList = new System.Collections.Generic.List<RankInfo>();
                byCareer.Add(career, careerList);
                var cfgs = app.configData.rankAIConfigs.FindAll((RankAIConfig cfg) =>
                {
                    return cfg.Type == type;
                });

                // One batch of 20 names per career list, indexed in step with the loop below.
                string[] names = RandomString.getRandomNames(20);
                for (int i = 0; i < 20; i++)
                {
                    RankAIConfig cfg = Utils.GetItemByWeight(cfgs);
                    RankInfo info = new RankInfo();
                    info.AIConfigID = cfg.ID;
                    info.config = cfg;
                    // Rival Dan is drawn around the player's Dan with the lower bound kept at
                    // least 1: Dan 2 gives 2-2=0, so minDan becomes 1 and the range is 1 to 4; Dan
                    // 6 gives 4 to 8.
                    var minDan = app.appData.userInfo.Dan - 2 <= 0 ? 1 : app.appData.userInfo.Dan - 2;
                    info.Dan = Utils.CountRoundRandom(minDan,app.appData.userInfo.Dan + 2);
                    info.InitParam = Utils.GetRandomInList(info.config.InitParam);
                    // Both counters start at the same value, so AI entries sort in the same order
                    // on either board type.
                    info.WinCount = info.InitParam;
                    info.KillCount = info.InitParam;
                    info.Name = names[i];
                    info.commit();
                    careerList.Add(info);
                }
                // The player's entry starts at zero kills and wins, so after the descending sort
                // it lands at rank 21 unless an AI also starts at zero; List.Sort is unstable, so
                // such ties have no fixed order.
                RankInfo player = new RankInfo();
                player.Name = "你";
                player.KillCount = 0;
                player.WinCount = 0;
                player.Dan = app.appData.userInfo.Dan;
                player.LastRewardId = 0;
                player.RewardState = 0;
                player.commit();
                careerList.Add(player);

                if (type == RankType.Kill)
                {
                    // Comparing b to a sorts from highest count to lowest, e.g. counts 40, 75, 12
                    // become 75, 40, 12.
                    careerList.Sort((RankInfo a, RankInfo b) =>
                    {
                        return b.KillCount - a.KillCount;
                    });
                }
                else
                {
                    careerList.Sort((RankInfo a, RankInfo b) =>
                    {
                        return b.WinCount - a.WinCount;
                    });
                }

                for (int i = 0; i < careerList.Count; i++)
                {
                    // Ranks start at 1 after sorting from highest to lowest. Preview rewards come
                    // from configs matching the board's type, career and rank.
                    careerList[i].Rank = i + 1;
                    var cfg = app.configData.rankRewardConfigs.Find((RankRewardConfig cfg) =>
                    {
                        return cfg.Type == type && cfg.Career == career && cfg.Rank == careerList[i].Rank;
                    });
                    // Ranks with no matching reward config keep whatever PreviewReward the new
                    // RankInfo had.
                    if (cfg != null)
                    {
                        careerList[i].PreviewReward = cfg.ID;
                    }
                    
                    careerList[i].commit();
                }
            }
        }
    }
}
