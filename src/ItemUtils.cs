/*
 * Builds a new ItemInfo from its config along one of three paths. Items whose config lists
 * OriginalLevels copy fixed attribute ids and levels. Equipment created with a level above zero
 * gets every Original attribute plus up to quality distinct random ones, whose levels are then
 * rolled from the per-level table. Anything else gets quality 1 and no attributes. The item is
 * committed before being returned.
 */
using UnityEngine;

public class ItemUtils
{
    public static ItemInfo CreateItem(GameApp app, int id, int count, int level = 0, int quality = 0)
    {
        ItemConfig config = app.configData.itemConfig[id];
        var itemInfo = new ItemInfo();
        itemInfo.ID = id;
        itemInfo.count = count;
        itemInfo.config = config;
        itemInfo.state = false;
        itemInfo.level = level;
        if (config.OriginalLevels.Count > 0)
        {
            itemInfo.quality = config.Quality;
            // OriginalLevels is indexed in step with Original, so it must have at least as many
            // entries.
            for (var i = 0; i < itemInfo.config.Original.Count; i++)
            {
                var attribute = new AttributeInfo();
                attribute.id = itemInfo.config.Original[i];
                attribute.level = itemInfo.config.OriginalLevels[i];
                itemInfo.attributes.Add(attribute);
            }
        }
        else if (level > 0 && config.Type == ItemType.Equip)
        {
            itemInfo.quality = quality;
            // This is only logged. If quality is higher than the distinct entries in Randoms, the
            // loop below stops once it holds each of them.
            var distinctRandoms = new System.Collections.Generic.HashSet<string>(itemInfo.config.Randoms).Count;
            if (distinctRandoms < quality)
            {
                AppLog.Log.Invoke("装备品阶与属性条目不对应");
            }
            for (var i = 0; i < itemInfo.config.Original.Count; i++)
            {
                var attribute = new AttributeInfo();
                attribute.id = itemInfo.config.Original[i];
                itemInfo.attributes.Add(attribute);
            }
            var randoms = new System.Collections.Generic.List<string>();
            // Repeated draws are discarded, so the loop keeps drawing until it has enough distinct
            // ids. For example, quality 2 with Randoms a, b, c ends with two different ids.
            while (randoms.Count < quality && randoms.Count < distinctRandoms)
            {
                var random = Utils.GetRandomInList(itemInfo.config.Randoms);
                if (randoms.IndexOf(random) < 0)
                {
                    randoms.Add(random);
                    var attribute = new AttributeInfo();
                    attribute.id = random;
                    itemInfo.attributes.Add(attribute);
                }
            }

            var attributeConfigs = app.configData.attributeByLevel[level];
            for (var i = 0; i < attributeConfigs.Count; i++)
            {
                // Table rows whose Skill the item does not hold are ignored. Attributes without a
                // matching row keep their default level.
                var attribute = itemInfo.GetAttributeInfoById(attributeConfigs[i].Skill);
                if (attribute != null)
                {
                    attribute.level = Utils.CountRoundRandom(attributeConfigs[i].Range[0], attributeConfigs[i].Range[1]);
                }
            }
        }
        else
        {
            itemInfo.quality = 1;
        }
        itemInfo.commit();
        return itemInfo;
    }
}
