using System;

public enum ActionType
{
    ArrestSuspect,
    IncrementInfluence,
    InterrogateSuspect,
    InvestigateDistrict,
    MoveToDistrict,
    FleeFromDistrict,
    AssaultDistrictPrison,
}

/// <summary>
/// The districts in map order; MAX_COUNT counts them and NONE marks no district.
/// </summary>
public enum DistrictIndex
{
    CHONP,
    WYL,
    OKS,
    WMR,
    UTT,
    NAL,
    HFD,
    HIGHTOWER,
    UPT,
    CLAYTON,
    MAX_COUNT,
    NONE,
}

public enum FactionIndex
{
    None,
    Player,
    Rebels,
}

/// <summary>
/// Ordered: each status is further along the hunt than the one before.
/// </summary>
public enum SuspectGameStatus
{
    Unknown,
    Localized,
    Pursued,
    Captured,
}

[Flags]
public enum SuspectCluesKnownType
{
    None = 0,
    Name = 1,
    PortraitBody = 2,
    PortraitHair = 4,
    PortraitEyes = 8,
    PortraitNose = 16,
    PortraitMouth = 32,
    All = Name | PortraitBody | PortraitHair | PortraitEyes | PortraitNose | PortraitMouth,
}

public enum SuspectGender
{
    Male,
    Female,
}

public enum SocialClassIndex
{
    Workers,
    Clerks,
    Merchants,
    Nobility,
}

public enum ScenarioEventIndex
{
    None,
}

public enum ScenarioEventCondition
{
    Turn,
    District,
}

public enum ScenarioEventResult
{
    Influence,
    WarrantLimit,
}
