/*
 * Fills a mission preview panel with a background sprite and a row of preview images for the
 * mission's characters, destructibles and interactives. SetMission looks the mission up in the
 * data model. When there are no preview ids, or the first id is blank, it shows the mission's own
 * sprite as the background. Otherwise it shows the map's preview sprite plus one image per preview
 * id. The first three slots use an item's large pose, and later slots use a numbered pose that
 * counts repeats of the same id. Blank and unknown ids leave their slot unchanged but still use up
 * that slot.
 */
using UnityEngine;

public class MissionPreviewDisplay : MonoBehaviour
{
    public UISpriteProxy backgroundImageProxy;
    public UISpriteProxy[] previewImageProxies;

    void Start()
    {

    }

    public void SetMission(string missionId)
    {
        MarvelProtocol.DataModel.Model model = MarvelProtocol.DataModel.Model.Instance;
        if (model == null)
            return;

        MarvelProtocol.DataModel.Mission mission;
        if (model.Missions.TryGetValue(missionId, out mission))
        {
            // Count is checked first, so indexing [0] never runs on an empty list.
            if (mission.PreviewIds.Count == 0 || string.IsNullOrEmpty(mission.PreviewIds[0]))
            {
                backgroundImageProxy.allowAsync = BaseProxy<UIAtlas>.AllowAsync.Always;
                backgroundImageProxy.ChangeAsset(mission.Sprite, "Assets/Asset Bundles/" + mission.Path + ".prefab");
            }
            else
            {
                MarvelProtocol.DataModel.MissionMap missionMap;
                if (model.Maps.TryGetValue(mission.MapId, out missionMap))
                {
                    if (backgroundImageProxy != null)
                    {
                        var sprite = missionMap.PreviewSprite;
                        backgroundImageProxy.allowAsync = BaseProxy<UIAtlas>.AllowAsync.Always;
                        backgroundImageProxy.ChangeAsset(sprite.spriteName, sprite.assetName);
                    }

                    var previewIds = mission.PreviewIds;

                    // Counts occurrences of each id in slots from index 3 on, and does so before
                    // the blank check. Example: ids [a, b, c, d, d, e] give d 1 at slot 3, d 2 at
                    // slot 4 and e 1 at slot 5.
                    var tracker = new System.Collections.Generic.Dictionary<string, int>();

                    int bigSize = 3;

                    int index = 0;

                    // Each id's position in previewIds is also its slot in previewImageProxies, so
                    // the array needs at least as many entries as there are ids.
                    foreach (var id in previewIds)
                    {
                        if (index >= bigSize)
                        {
                            if (!tracker.ContainsKey(id))
                                tracker[id] = 1;
                            else
                                tracker[id] = tracker[id] + 1;
                        }

                        if (string.IsNullOrEmpty(id) || id == "empty")
                        {
                            index++;
                            continue;
                        }

                        MarvelProtocol.DataModel.CharacterSkin skin;
                        MarvelProtocol.DataModel.Destructible destructible;
                        MarvelProtocol.DataModel.Interactive interactive;

                        // Skins are checked first, then destructibles, then interactives, and the
                        // first match wins.
                        if (model.Skins.TryGetValue(id, out skin))
                        {
                            if (index < bigSize)
                            {
                                UISpriteProxy.SpriteId topSprite = skin.LargePoseSprite;

                                previewImageProxies[index].ChangeAsset(topSprite.spriteName, topSprite.assetName);
                            }
                            else
                            {
                                // tracker[id] is always present here, because every index at or
                                // above bigSize was counted above.
                                UISpriteProxy.SpriteId smallSprite = skin.GetNthPoseSprite(tracker[id]);
                                previewImageProxies[index].ChangeAsset(smallSprite.spriteName, smallSprite.assetName);
                            }

                        }
                        else if (model.Destructibles.TryGetValue(id, out destructible))
                        {
                            if (index < bigSize)
                            {
                                UISpriteProxy.SpriteId topSprite = destructible.LargePoseSprite;
                                previewImageProxies[index].ChangeAsset(topSprite.spriteName, topSprite.assetName);
                            }
                            else
                            {
                                UISpriteProxy.SpriteId smallSprite = destructible.GetNthPoseSprite(tracker[id]);

                                previewImageProxies[index].ChangeAsset(smallSprite.spriteName, smallSprite.assetName);
                            }
                        }
                        else if (model.Interactives.TryGetValue(id, out interactive))
                        {
                            if (index < bigSize)
                            {
                                UISpriteProxy.SpriteId topSprite = interactive.LargePoseSprite;
                                previewImageProxies[index].ChangeAsset(topSprite.spriteName, topSprite.assetName);
                            }
                            else
                            {
                                UISpriteProxy.SpriteId smallSprite = interactive.GetNthPoseSprite(tracker[id]);
                                previewImageProxies[index].ChangeAsset(smallSprite.spriteName, smallSprite.assetName);
                            }
                        }


                        index++;
                    }
                }

            }

        }
    }
}
