/*
 * Holds the list of dan reward entries. GetDanRewardInfoById scans the list in order and returns
 * the first entry whose config ID matches, or null.
 */
using System.Collections.Generic;

public class DanRewardData {
    public List<DanRewardInfo> list = new List<DanRewardInfo>();

    public DanRewardInfo GetDanRewardInfoById(int id) {
        for (int i = 0; i < list.Count; i++) {
            if (list[i].config.ID == id) return list[i];
        }
        return null;
    }
}
