/// <summary>
/// Scene identifiers are numbered implicitly from MainMenu at 0 in declaration order, so inserting
/// or reordering members shifts the number of every later scene.
/// </summary>
public enum GameSceneId
    {
        MainMenu,
        GrandCatOfficeScene,
        MapMinigame,
        PrepairingForVoyageScene,
        InOpenSeaMinigame,
        ChooseMinigameScene,
        ChasingAwaySeagullsMinigame,
        PhotoWithWhaleMinigame,
        WhaleWashingMinigame,
        FishingMinigame,
        DivingCoinsCollectMinigame,
        DivingChameleonFishFindMinigame,
        DivingSeahellsCollectingMinigame,
        FindingIslandMinigame,
        GotoTreasureMinigame,
        TreasureDiggingMinigame,
        SpotsUnitingMinigame
    }
