/*
 * Builds the CabinetGrandpa scene and the three map-set prefabs under MapDrawing/MapSets. Build
 * adds the chest, the cats with one hat changer per character, one treasure per entry of Treasures
 * and three gems inside the chest. It hands the treasures and the gems to the controller as two
 * lists, and it puts the map game at x 30, which the start button opens. MapSets is a prefab
 * builder, so GameHost.Start runs it before any scene is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Grandpa's cabinet: the collected treasures, the chest, the cats' hats, and the map game to the right (x 30).</summary>
public static class CabinetGrandpaScene
{
    // By TreasureId: Ship, Handwheel, GoldAnchor, Barometer, the three pirate hats, Chest, Vase, Sphinx, Spyglass, Shell, Cannon, Flag.
    private static readonly Type[] Treasures =
    {
        typeof(CabinetGrandpaShip), typeof(CabinetGrandpaHandwheel), typeof(CabinetGrandpaAnchor), typeof(CabinetGrandpaBarometer), typeof(CabinetGrandpaHat),
        typeof(CabinetGrandpaHat), typeof(CabinetGrandpaHat), typeof(CabinetGrandpaTreasureInChest), typeof(CabinetGrandpaVase), typeof(CabinetGrandpaSphinx),
        typeof(CabinetGrandpaSpyglass), typeof(CabinetGrandpaShell), typeof(CabinetGrandpaCannon), typeof(CabinetGrandpaFlag),
    };

    [SceneBuilder("CabinetGrandpa")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        Kit.LevelParts();
        var chest = Kit.Add<CabinetGrandpaChest>("Chest", null, 0, -3).Clickable(2, 1.5f).Set("_timeAutoClose", 3f);
        var cats = Kit.Add<CabinetGrandpaThreeCatsClicking>("ThreeCats", null, 6, -3).Clickable(3, 2);
        var hatsChangers = new Dictionary<TreasureId, HatsChanger>();
        // Each changer is keyed by its character's pirate-hat treasure id, so the hat treasures
        // below can find it. Its hats list holds a none hat and a Pirate hat, named like
        // korzHats.none.
        foreach (var (character, treasure) in new[] { (CharacterId.korz, TreasureId.PirateHatKorz), (CharacterId.karamelka, TreasureId.PirateHatCandy), (CharacterId.kompot, TreasureId.PirateHatKompot) })
        {
            var changer = Kit.Add<HatsChanger>(character + "Hats", cats.transform).Set("_characterId", character);
            changer.Set("_hats", new List<BaseHat> { Hat(changer, HatsId.none), Hat(changer, HatsId.Pirate) });
            hatsChangers[treasure] = changer;
        }

        var treasures = new List<CabinetGrandpaAbstractTreasure>();
        for (int i = 0; i < Treasures.Length; i++)
        {
            // The index is cast to the TreasureId, so Treasures must follow the enum's order. At a
            // CabinetGrandpaHat slot, the hatsChangers lookup throws KeyNotFoundException unless
            // that id is one of the three pirate-hat keys.
            var id = (TreasureId)i;
            var inChest = Treasures[i] == typeof(CabinetGrandpaTreasureInChest);
            // Loose treasures lie in rows of ten, 2 apart: i 0 goes to (-9, 3), i 9 to (9, 3) and
            // i 13 to (-3, 1). The treasure in the chest sits at the chest's origin and gets no
            // collider.
            var treasure = (CabinetGrandpaAbstractTreasure)Kit.Obj(inChest ? "ChestTreasure" : id.ToString(), inChest ? chest.transform : null, inChest ? 0 : -9 + 2 * (i % 10), inChest ? 0 : 3 - 2 * (i / 10)).AddComponent(Treasures[i]);
            if (!inChest) treasure.Clickable();
            treasure.TreasureId = id;
            if (treasure is CabinetGrandpaTreasureInChest) treasure.Set("_chest", chest);
            if (treasure is CabinetGrandpaHat) treasure.Set("_hatsChanger", hatsChangers[id]);
            // The three nulls only fix each list's length. FillBlanks, which runs after all of the
            // scene's builders, replaces each null with a placeholder named like cannons0.
            if (treasure is CabinetGrandpaShip) treasure.Set("_cannons", new List<Transform>(new Transform[3])).Set("_effect", new List<ParticleSystem>(new ParticleSystem[3])).Set("_balls", new List<tk2dSprite>(new tk2dSprite[3]));
            treasures.Add(treasure);
        }
        var gems = new List<CabinetGrandpaAbstractTreasure>();
        foreach (var id in new[] { TreasureId.GreenGem, TreasureId.RedGem, TreasureId.BlueGem })
        {
            // The gems are children of the chest and have no collider; the controller gets them as
            // _finalTreasures, apart from the table.
            var gem = Kit.Add<CabinetGrandpaBlinkingTreasure>(id.ToString(), chest.transform).Set("_chest", chest);
            gem.TreasureId = id;
            gems.Add(gem);
        }
        Kit.Add<CabinetGrandpaController>("CabinetGrandpaController").Set("_bubble", Kit.Obj("Bubble", null, -3, 3.5f))
            .Set("_treasures", treasures).Set("_finalTreasures", gems);

        var map = Kit.Add<MapDrawingController>("MapDrawing", null, 30).Set("_countOfMaps", 3).Set("_startVoiceLines", new List<string> { "v_map_start" });
        var input = Kit.Add<MapDrawingMapInput>("MapArea", null, 30, 0, -1).Clickable(10, 6);
        input.Set("_uiItem", input.gameObject.AddComponent<tk2dUIItem>()).Set("_brushTransform", Kit.Obj("Brush", null, 36, -3).transform);
        map.Set("_input", input).Set("_tutorHand", Hand<TutorialHandDrawing>(map.transform).Set("_horizontalTarget", 2f).Set("_verticalTarget", -1.5f)
            .Set("_horizontalDuration", 0.5f).Set("_verticalDuration", 3f).transform);
        // The camera spot at x 30 is where the map game stands.
        Kit.Add<CabinetGrandpaStartMapButton>("StartMapButton", null, 8, -1).Clickable(2, 2).Set("_mapDrawingController", map)
            .Set("_mapDrawingCameraPos", Kit.Obj("MapDrawingCameraPos", null, 30).transform).Set("_hand", Hand<TutorialHandFloating>(null, 8, 0.5f).transform);
    }

    private static BaseHat Hat(HatsChanger changer, HatsId id) => Kit.Add<BaseHat>($"{changer.name}.{id}", changer.transform).Set("_hatId", id);

    /// <summary>
    /// Makes an inactive tutorial hand with a child named Hand; a drawing hand also gets itself as
    /// _parent.
    /// </summary>
    private static T Hand<T>(Transform parent, float x = 0, float y = 0) where T : MonoBehaviour
    {
        var hand = Kit.Add<T>("TutorHand", parent, x, y);
        hand.Set("_hand", Kit.Obj("Hand", hand.transform).transform);
        if (hand is TutorialHandDrawing) hand.Set("_parent", hand.transform);
        hand.gameObject.SetActive(false);
        return hand;
    }

    /// <summary>The map sets MapDrawingController loads by the cycle number: grids of 4, 5 and 6 by 3 segments (layer 11).</summary>
    [PrefabBuilder]
    private static void MapSets()
    {
        for (int k = 0; k < 3; k++)
        {
            // Set k has 4 + k columns and 3 rows, so MapSet0, MapSet1 and MapSet2 hold 12, 15 and
            // 18 segments.
            int cols = 4 + k;
            Kit.Prefab($"MapDrawing/MapSets/MapSet{k}", root =>
            {
                var set = root.AddComponent<MapDrawingMapSet>();
                for (int i = 0; i < cols * 3; i++)
                {
                    // The grid is centred on the root with cells 1.5 apart, and each collider is
                    // as wide as the spacing so neighbours touch. With 4 columns, i 0 sits at
                    // (-2.25, -1.5) and i 11 at (2.25, 1.5).
                    var sprite = Kit.Add<tk2dSprite>($"Segment{i}", root.transform, (i % cols - (cols - 1) / 2f) * 1.5f, (i / cols - 1) * 1.5f).Clickable(1.5f, 1.5f);
                    sprite.gameObject.layer = 11;
                    sprite.gameObject.AddComponent<MapDrawingSegment>().Set("_mapDrawingMapSet", set).Set("_sprite", sprite);
                }
            });
        }
    }
}
