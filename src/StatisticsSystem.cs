/*
 * Counts the user's online seconds in userInfo.total_online_Time on each secondUpdate. At fixed
 * minute milestones it sends a CPS event, and on every whole minute it saves the user info.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatisticsSystem : UpdateAble
{
    private UserInfo userInfo;
    private CpsSystem cpsSystem;
    private GameApp app;

    private const int M2S = 60;
    /// <summary>
    /// Milestones in seconds: 60, 900, 1800, 3600, 5400, 7200, 9000 and 9060. The last one also
    /// marks where saving stops.
    /// </summary>
    private List<int> OnlineTimeList = new List<int>()
    {
        M2S, M2S * 15, M2S * 30, M2S * 60, M2S * 90, M2S * 120, M2S * 150, M2S * 151
    };

    private int onlineTimeCount;
    
    public StatisticsSystem(BaseApp app,CpsSystem cpsSystem,UserInfo userInfo)
    {
        this.app = (GameApp)app;
        this.userInfo = userInfo;
        this.cpsSystem = cpsSystem;
        onlineTimeCount = OnlineTimeList.Count;
    }
    
    public void frameUpdate(float delta)
    {
        
    }

    public void secondUpdate()
    {
        
        StatisticsUserOnlineTime();
    }

    private void StatisticsUserOnlineTime()
    {
        if (userInfo != null)
        {
            userInfo.total_online_Time += 1;
            // Saves on every whole minute up to 9060 seconds, whether or not it is a milestone. At
            // 1800, index 2 matches and the event id is 930001 + 2 = 930003.
            if (userInfo.total_online_Time % M2S == 0 && userInfo.total_online_Time <= OnlineTimeList[onlineTimeCount-1])
            {
                for (int i = 0; i < onlineTimeCount; i++)
                {
                    if (userInfo.total_online_Time == OnlineTimeList[i])
                    {
                        cpsSystem.EventRequest((930001 + i).ToString(), "1");
                        break;
                    }
                }

                new SaveUserInfoCmd(app).Send();
            }
        }
    }
}
