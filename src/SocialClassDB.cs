/*
 * Social class table keyed by SocialClassIndex, with no behaviour beyond its base.
 */
using UnityEngine;
using GalneLor;

public class SocialClassDB : IndexedGameData<SocialClassDB, SocialClassData, SocialClassIndex>
{
}
