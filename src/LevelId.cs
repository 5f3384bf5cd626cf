/// <summary>
/// Level identifiers are numbered implicitly from Logo at 0 in declaration order, so reordering or
/// inserting members shifts every later value.
/// </summary>
public enum LevelId
    {
        Logo,
        MainMenu,
        CabinetGrandpa,
        PrepairingForTravel,
        InOpenSeaMinigame,
        MainMiniGames,
        FindIsland,
        GoToTreasure,
        DigTreasure,
        DivingCollectCoins,
        DivingСollectSeashells,
        DivingChameleonFish,
        ChasingAwaySeagullsMinigame,
        PhotoWithWhaleMinigame,
        FishingMinigame,
        CleanTheWhal
    }
